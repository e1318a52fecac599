/*
 * Shared engine of the test classes: the fixture's one NUnit test, Run, calls Arrange, Act and
 * Assert in order. Setup steps queued by GivenThat and And update the shared target field, and
 * derived classes supply RunAction and Assert. Act also settles expected exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;

namespace Testing
{
    [TestFixture]
    public abstract class UnitTestBase<TTarget> : IUnitTest, IInitializationFluent<TTarget>
    {
        private ICollection<IInitializer<TTarget>> initializers;
        private ICollection<IAssertion<Exception>> exceptionAssertions;
        protected TTarget target;

        protected abstract void RunAction(TTarget target);

        public abstract void Assert();

        protected UnitTestBase()
        {
            initializers = new List<IInitializer<TTarget>>();
            exceptionAssertions = new List<IAssertion<Exception>>();
            // The target stays at its default value until a setup step assigns it through ref.
            target = default(TTarget);
        }

        protected IInitializationFluent<TTarget> GivenThat(IInitializer<TTarget> initializer)
        {
            initializers.Add(initializer);
            return this;
        }

        IInitializationFluent<TTarget> IInitializationFluent<TTarget>.And(IInitializer<TTarget> initializer)
        {
            return this.GivenThat(initializer);
        }

        protected IInitializationFluent<TTarget> GivenThat<TInitializer>(params object[] constructorParameters) where TInitializer : IInitializer<TTarget>
        {
            var initializer = Activator.CreateInstance(typeof(TInitializer), constructorParameters) as IInitializer<TTarget>;
            initializers.Add(initializer);
            return this;
        }

        IInitializationFluent<TTarget> IInitializationFluent<TTarget>.And<TInitializer>(params object[] constructorParameters)
        {
            return this.GivenThat<TInitializer>(constructorParameters);
        }

        protected void Then(IAssertion<Exception> assertion)
        {
            exceptionAssertions.Add(assertion);
        }

        protected void ThenThrow<TException>() where TException : Exception
        {
            exceptionAssertions.Add(new Assertions.ExceptionThrown<TException>());
        }

        [Test]
        public void Run()
        {
            Arrange();
            Act();
            Assert();
        }

        public void Arrange()
        {
            foreach (var initializer in initializers)
            {
                // Passed by ref so a step can assign a new object or value, which matters when
                // TTarget is a value type.
                initializer.Prepare(ref target);
            }
        }

        public void Act()
        {
            try
            {
                RunAction(target);
                if (exceptionAssertions.Count() > 0)
                {
                    // Qualified because this class's own Assert method hides the NUnit class name.
                    // Fails when an exception was expected but none was thrown.
                    NUnit.Framework.Assert.Fail();
                }
            }
            catch (AssertionException)
            {
                // Rethrown untouched, so this failure, or one raised inside the action, is not
                // treated as a thrown exception by the handler below.
                throw;
            }
            catch (Exception exception)
            {
                bool handled = false;
                foreach (var assertion in exceptionAssertions)
                {
                    // Matching uses the exact type: with ThenThrow<ArgumentException>, a thrown
                    // ArgumentNullException finds no match and is rethrown as a test error.
                    var expectedType = assertion.GetType().GetGenericArguments().FirstOrDefault();
                    if (expectedType == exception.GetType())
                    {
                        handled = true;
                        assertion.Verify(exception);
                    }
                }

                if (!handled)
                {
                    throw;
                }
            }
        }
    }
}
