/*
 * Declares setup steps that prepare the target by reference, so a step can replace it, and And
 * chaining to add more steps.
 */
namespace Testing
{
    public interface IInitializer<TTarget>
    {
        void Prepare(ref TTarget target);
    }

    public interface IInitializationFluent<TTarget>
    {
        IInitializationFluent<TTarget> And(IInitializer<TTarget> initializer);
        IInitializationFluent<TTarget> And<TInitializer>(params object[] constructorParameters) where TInitializer : IInitializer<TTarget>;
    }
}
