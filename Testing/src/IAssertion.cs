/*
 * Declares the assertion contracts checked after the action. One-argument assertions see only the
 * target, and two-argument ones also see the action's return value. The fluent interfaces chain
 * further assertions through And, given either an instance or a type plus constructor arguments.
 */
namespace Testing
{
    public interface IAssertion
    {
        void Verify();
    }

    public interface IAssertionFluent<TTarget>
    {
        IAssertionFluent<TTarget> And(IAssertion<TTarget> assertion);
        IAssertionFluent<TTarget> And<TAssertion>(params object[] constructorParameters) where TAssertion : IAssertion<TTarget>;
    }

    public interface IAssertionFluent<TTarget, TReturnType>
    {
        IAssertionFluent<TTarget, TReturnType> And(IAssertion<TTarget, TReturnType> assertion);
        IAssertionFluent<TTarget, TReturnType> And<TAssertion>(params object[] constructorParameters) where TAssertion : IAssertion<TTarget, TReturnType>;
    }

    public interface IAssertion<TTargetType>
    {
        void Verify(TTargetType target);
    }

    public interface IAssertion<TTargetType, TMethodReturnType>
    {
        void Verify(TTargetType target, TMethodReturnType returnValue);
    }
}
