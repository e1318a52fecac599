/*
 * Holds the state of one test: the target, the exception captured during setup or the action, and
 * the tear-down and error-handler steps collected so far. GivenThat starts a scenario by clearing
 * thread context and storing the test under IUnitTest. Each Initialize then creates a step by
 * reflection, records it if it is a tear-down or error handler, and runs it through the runner.
 * Setup exceptions are captured rather than rethrown. Every error handler registered so far runs,
 * including the failing step if it is one. ThenThrow compares the captured exception, and TearDown
 * runs tear-downs in registration order.
 */
using System;
using System.Collections.Generic;

namespace Behavioral.Private
{
    public abstract class UnitTestBase<TTarget> : IUnitTest, IExceptionExpected, IContextSetter, IContextClearerInternal
    {
        private ICollection<ITearDownMarker> tearDowns;
        private ICollection<IErrorHandlerMarker> errorHandlers;

        private InitializationRunner initializationRunner;
        protected Type expectedException;
        protected Exception exceptionThrown;
        /// <summary>
        /// Passed by ref into the runner, so typed initializers can replace it.
        /// </summary>
        protected TTarget target; // Test target


        protected UnitTestBase()
        {
            tearDowns = new List<ITearDownMarker>();
            errorHandlers = new List<IErrorHandlerMarker>();
            initializationRunner = new InitializationRunner();

            target = default(TTarget);
        }

        public abstract void Run();

        protected void StoreTearDown<TInitializer>(TInitializer initializer) where TInitializer: IInitializerMarker
        {
            var teardown = initializer as ITearDownMarker;
            if (teardown != null)
                tearDowns.Add(teardown);
        }

        protected void StoreErrorHandler<TInitializer>(TInitializer initializer) where TInitializer : IInitializerMarker
        {
            var error = initializer as IErrorHandlerMarker;
            if (error != null)
                errorHandlers.Add(error);
        }

        internal void GivenThat(Type initializerType, params object[] constructorParameters)
        {
            // Clear context
            this.ClearContext();

            this.SetContext<IUnitTest>(this);

            Initialize(initializerType, constructorParameters);
        }

        protected void Initialize(Type initializerType, params object[] constructorParameters)
        {
            // Activator picks the constructor that matches the given arguments.
            var initializer = Activator.CreateInstance(initializerType, constructorParameters) as IInitializerMarker;
            
            // The step is recorded before it runs. A failing step that is also an error handler
            // therefore handles its own failure.
            StoreTearDown(initializer);
            StoreErrorHandler(initializer);

            // Set up
            try
            {
                initializationRunner.SetUp(initializer, ref target);
            }
            catch (Exception e)
            {
                // Only the latest exception is kept. Steps chained later with And still run.
                exceptionThrown = e;

                // Error handling
                foreach (var errorHandler in errorHandlers)
                    initializationRunner.OnError(errorHandler, target);
            }
        }

        /// <summary>
        /// Called by initializer bundles. Unlike GivenThat, it leaves context intact.
        /// </summary>
        void IUnitTest.AddInitializer(Type initializerType)
        {
            Initialize(initializerType);
        }

        void IExceptionExpected.ThenThrow<TException>()
        {
            expectedException = typeof (TException);

            if (exceptionThrown == null)
                throw new Exception(string.Format(
                    "Expected exception '{0}', but none was thrown.",
                    expectedException
                ));

            // Subclasses count as a match: expecting ArgumentException passes when
            // ArgumentNullException was thrown, but fails when a plain Exception was thrown.
            if (exceptionThrown.GetType() != expectedException && !exceptionThrown.GetType().IsSubclassOf(expectedException))
                throw new Exception(string.Format(
                    "Expected exception '{0}', but '{1}' was thrown.",
                    expectedException.Name,
                    exceptionThrown.GetType().Name
                ));
        }

        /// <summary>
        /// Called from When's finally block, so tear-downs run even when the action throws.
        /// Exceptions from tear-downs propagate out of When.
        /// </summary>
        public virtual void TearDown()
        {
            // Run teardowns
            foreach (var teardown in tearDowns)
            {
                initializationRunner.TearDown(teardown, target);
            }
        }
    }
}
