/*
 * Fluent flow for a test whose action returns a value. GivenThat starts setup, And adds steps, and
 * When runs the action and keeps its result. Then and And assert against the target and that
 * result. The stages are explicit interface implementations that return the next stage, so each
 * stage exposes only the calls that may follow it. When captures any exception instead of throwing
 * and always runs tear-downs. Then rethrows a captured exception before asserting, so expected
 * failures are checked with ThenThrow.
 */
using System;
using Behavioral.Private;

namespace Behavioral
{
    public interface IExpectationFluent<TTarget, TReturnType> : IExceptionExpected
    {
        IFurtherExpectationFluent<TTarget, TReturnType> Then<TAssertion>(params object[] constructorParameters)
            where TAssertion: IAssertion<TTarget, TReturnType>;
    }

    public interface IFurtherExpectationFluent<TTarget, TReturnType>
    {
        IFurtherExpectationFluent<TTarget, TReturnType> And<TAssertion>(params object[] constructorParameters)
            where TAssertion: IAssertion<TTarget, TReturnType>;
    }

    public interface IInitializationFluent<TTarget, TReturnType>
    {
        IInitializationFluent<TTarget, TReturnType> And<TInitializer>(params object[] constructorParameters)
            where TInitializer : IInitializerMarker;

        IExpectationFluent<TTarget, TReturnType> When<TAction>(params object[] constructorParameters)
            where TAction: IAction<TTarget, TReturnType>;
        IExpectationFluent<TTarget, TReturnType> When(Function<TTarget, TReturnType> function);
    }

    public abstract class UnitTest<TTarget, TReturnType> : 
        UnitTestBase<TTarget>, 
        IInitializationFluent<TTarget, TReturnType>, 
        IExpectationFluent<TTarget, TReturnType>,
        IFurtherExpectationFluent<TTarget, TReturnType>
    {
        /// <summary>
        /// Keeps its earlier value, default at first, when the action throws.
        /// </summary>
        private TReturnType returnValue;

        protected IInitializationFluent<TTarget, TReturnType> GivenThat<TInitializer>(params object[] constructorParameters)
            where TInitializer: IInitializerMarker
        {
            base.GivenThat(typeof (TInitializer), constructorParameters);

            return this;
        }

        IInitializationFluent<TTarget, TReturnType> IInitializationFluent<TTarget, TReturnType>.And<TInitializer>(params object[] constructorParameters)
        {
            // Unlike GivenThat, And does not clear context, so later steps see values set by
            // earlier ones.
            Initialize(typeof (TInitializer), constructorParameters);

            return this;
        }

        IFurtherExpectationFluent<TTarget, TReturnType> IExpectationFluent<TTarget, TReturnType>.Then<TAssertion>(params object[] constructorParameters)
        {
            // A setup or action exception surfaces here instead of being reported as an assertion
            // result.
            if (exceptionThrown != null)
                throw exceptionThrown;

            // Each call builds a fresh assertion instance from the type and constructor arguments.
            var assertion = Activator.CreateInstance(typeof(TAssertion), constructorParameters) as IAssertion<TTarget, TReturnType>;

            assertion.Verify(target, returnValue);

            return this;
        }

        IFurtherExpectationFluent<TTarget, TReturnType> IFurtherExpectationFluent<TTarget, TReturnType>.And<TAssertion>(params object[] constructorParameters)
        {
            // And behaves exactly like Then.
            return ((IExpectationFluent<TTarget, TReturnType>) this).Then<TAssertion>(constructorParameters);
        }

        IExpectationFluent<TTarget, TReturnType> IInitializationFluent<TTarget, TReturnType>.When(Function<TTarget, TReturnType> actionDelegate)
        {
            try
            {
                // If the delegate throws, the exception is stored and returnValue keeps its
                // previous value.
                returnValue = actionDelegate(target);
            }
            catch (Exception e)
            {
                exceptionThrown = e;
            }
            finally
            {
                TearDown();
            }

            return this;
        }

        IExpectationFluent<TTarget, TReturnType> IInitializationFluent<TTarget, TReturnType>.When<TAction>(params object[] args)
        {
            // The action is constructed before When runs. An exception from its constructor is not
            // captured, and tear-downs do not run for it. The lambda ignores its parameter and
            // reads this.target, which is the same value.
            var action = Activator.CreateInstance(typeof(TAction), args) as IAction<TTarget, TReturnType>;

            ((IInitializationFluent<TTarget, TReturnType>) this).When(target => action.Execute(this.target));

            return this;
        }
    }
}
