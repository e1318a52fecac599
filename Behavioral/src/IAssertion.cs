/*
 * Assertions check an outcome in three forms: with no argument, against the target, or against the
 * target and a returned value. Each can read context. The fluent interfaces chain further
 * assertions of the matching form and pass constructor arguments as an object array.
 */
using Behavioral.Private;

namespace Behavioral
{
    public interface IAssertion : IContextGetter
    {
        void Verify();
    }

    public interface IAssertionFluent
    {
        IAssertionFluent And<TAssertion>(params object[] constructorParameters)
            where TAssertion: IAssertion;
    }

    public interface IAssertionFluent<TTarget>
    {
        IAssertionFluent<TTarget> And<TAssertion>(params object[] constructorParameters)
            where TAssertion: IAssertion<TTarget>;
    }

    public interface IAssertionFluent<TTarget, TReturnType>
    {
        IAssertionFluent<TTarget, TReturnType> And<TAssertion>(params object[] constructorParameters)
            where TAssertion: IAssertion<TTarget, TReturnType>;
    }

    // TTargetType: the target of testing
    // TMethodReturnType: return value of method called on target
    public interface IAssertion<TTargetType> : IContextGetter
    {
        void Verify(TTargetType target);
    }

    public interface IAssertion<TTargetType, TMethodReturnType> : IContextGetter
    {
        void Verify(TTargetType target, TMethodReturnType returnValue);
    }

}
