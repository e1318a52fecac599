/*
 * Declares the test-level interfaces and the fluent test for an action without a return value.
 * IUnitTest lets initializer bundles add steps, and IExceptionExpected supplies ThenThrow after
 * When. The class follows the same flow: GivenThat clears context and runs setup, And adds steps,
 * and When runs the action, captures its exception and always tears down. Then and And rethrow any
 * captured exception before verifying the target with a freshly constructed assertion.
 */
using System;
using Behavioral.Private;

namespace Behavioral
{
    public interface IUnitTest
    {
        void AddInitializer(Type initializer);
    }

    public interface IExceptionExpected
    {
        void ThenThrow<TException>()
            where TException: Exception;
    }

    public interface IExpectationFluent<TTarget> : IExceptionExpected
    {
        IFurtherExpectationFluent<TTarget> Then<TAssertion>(params object[] constructorParameters)
            where TAssertion: IAssertion<TTarget>;
    }

    public interface IFurtherExpectationFluent<TTarget>
    {
        IFurtherExpectationFluent<TTarget> And<TAssertion>(params object[] constructorParameters)
            where TAssertion: IAssertion<TTarget>;
    }

    public interface IInitializationFluent<TTarget>
    {
        IInitializationFluent<TTarget> And<TInitializer>(params object[] constructorParameters)
            where TInitializer : IInitializerMarker;

        IExpectationFluent<TTarget> When<TAction>(params object[] constructorParameters)
            where TAction: IAction<TTarget>;
        IExpectationFluent<TTarget> When(Action<TTarget> action);
    }

    public abstract class UnitTest<TTarget> :
        UnitTestBase<TTarget>,
        IInitializationFluent<TTarget>,
        IExpectationFluent<TTarget>,
        IFurtherExpectationFluent<TTarget>
    {
        IFurtherExpectationFluent<TTarget> IExpectationFluent<TTarget>.Then<TAssertion>(params object[] constructorParameters)
        {
            if (exceptionThrown != null)
                throw exceptionThrown;

            var assertion = Activator.CreateInstance(typeof (TAssertion), constructorParameters) as IAssertion<TTarget>;

            // Assertions receive the target as it stands after setup and the action.
            assertion.Verify(target);

            return this;
        }

        IFurtherExpectationFluent<TTarget> IFurtherExpectationFluent<TTarget>.And<TAssertion>(params object[] constructorParameters)
        {
            return ((IExpectationFluent<TTarget>) this).Then<TAssertion>(constructorParameters);
        }

        protected IInitializationFluent<TTarget> GivenThat<TInitializer>(params object[] constructorParameters)
            where TInitializer: IInitializerMarker
        {
            // Starts a new scenario, which clears thread context and registers this test under
            // IUnitTest.
            base.GivenThat(typeof (TInitializer), constructorParameters);

            return this;
        }

        IInitializationFluent<TTarget> IInitializationFluent<TTarget>.And<TInitializer>(params object[] constructorParameters)
        {
            // Adds a step without clearing context.
            Initialize(typeof(TInitializer), constructorParameters);

            return this;
        }

        IExpectationFluent<TTarget> IInitializationFluent<TTarget>.When(Action<TTarget> action)
        {
            try
            {
                // An exception is stored for Then or ThenThrow rather than thrown from When.
                action(target);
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

        IExpectationFluent<TTarget> IInitializationFluent<TTarget>.When<TAction>(params object[] args)
        {
            // Construction happens outside When's try block, so a throwing constructor escapes
            // directly and tear-downs do not run.
            var action = Activator.CreateInstance(typeof(TAction), args) as IAction<TTarget>;

            ((IInitializationFluent<TTarget>) this).When(target => action.Execute(this.target));

            return this;
        }
    }
}
