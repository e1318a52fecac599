/*
 * Tests a Given/When/Then fluent test base by running it against itself. Each fixture at the
 * bottom drives a FakeUnitTest through GivenThat, And, When and Then using small step classes, and
 * each of those steps calls one registration method on the FakeUnitTest. That method in turn
 * registers steps against a FakeTarget. FakeUnitTest keeps the fluent returned by its latest
 * precondition registration and the fluent returned by its latest action registration in two
 * fields, so later calls build on earlier ones and the order of registration matters. The value
 * TargetIsDefaultConstructed stores under "OriginalValue" is read back by
 * TargetShouldBeGreaterThanItWas.
 */
using System;
using NUnit.Framework;

namespace Behavioral.Tests
{
    public class ItShouldSucceed : IAssertion<FakeUnitTest>
    {
        public void Verify(FakeUnitTest target)
        {
            // NUnit's Assert.Pass throws a success exception, which ends the enclosing test as
            // passed at once.
            Assert.Pass();
        }
    }

    public class ItShouldFail : IAssertion<FakeUnitTest>
    {
        /// <summary>
        /// Asserts nothing, so it neither passes nor fails the test by itself; the two fixtures
        /// that use it decide the outcome in their own catch blocks.
        /// </summary>
        public void Verify(FakeUnitTest target)
        {
        }
    }

    public class UnitTestIsDefaultConstructed : IInitializer<FakeUnitTest>
    {
        /// <summary>
        /// Replaces the caller's reference through ref, so the target becomes a fresh FakeUnitTest
        /// whose constructor has already registered a default precondition.
        /// </summary>
        public void SetUp(ref FakeUnitTest target)
        {
            target = new FakeUnitTest();
        }
    }

    public class UnitTestRegistersPrecondition : IAction<FakeUnitTest>
    {
        public void Execute(FakeUnitTest target)
        {
            target.GivenThat();
        }
    }

    public class UnitTestRegistersExceptionalPrecondition : IAction<FakeUnitTest>
    {
        public void Execute(FakeUnitTest target)
        {
            target.GivenThatThrow();
        }
    }

    public class UnitTestRegistersAction : IAction<FakeUnitTest>
    {
        public void Execute(FakeUnitTest target)
        {
            target.When();
        }
    }

    public class UnitTestRegistersThrowingAction : IAction<FakeUnitTest>
    {
        public void Execute(FakeUnitTest target)
        {
            // Passes ApplicationException as the type ExceptionIsThrown will instantiate; the last
            // fixture catches exactly this type.
            target.ThrowingWhen<ApplicationException>();
        }
    }

    public class UnitTestRegistersPostcondition : IAction<FakeUnitTest>
    {
        public void Execute(FakeUnitTest target)
        {
            target.Then();
        }
    }

    public class UnitTestRegistersExceptionalPostcondition : IAction<FakeUnitTest>
    {
        public void Execute(FakeUnitTest target)
        {
            target.ThenThrow();
        }
    }

    public class UnitTestRegistersDifferentExpectedException : IAction<FakeUnitTest>
    {
        public void Execute(FakeUnitTest target)
        {
            // Expects NotSupportedException where UnitTestRegistersThrowingAction set up
            // ApplicationException; AnUnexpectedThrownExceptionShouldYieldTestFailure builds on
            // this mismatch.
            target.ThenThrow<NotSupportedException>();
        }
    }

    public class FakeUnitTest : UnitTest<FakeTarget>
    {
        /// <summary>
        /// Holds the fluent from the most recent precondition registration; When and the
        /// ThrowingWhen overloads build on it.
        /// </summary>
        IInitializationFluent<FakeTarget> initializationFluent;

        /// <summary>
        /// Set only by When or a ThrowingWhen overload; Then and ThenThrow dereference it, so one
        /// of those must run first on the same instance or it is null.
        /// </summary>
        IExpectationFluent<FakeTarget> expectationFluent;

        public FakeUnitTest()
        {
            // Registering a precondition here lets an action be registered straight after
            // construction, as SpecifyingActionsIsValidFromInitialState does without an explicit
            // precondition step.
            GivenThat();
        }

        public override void Run()
        {
        }

        public void GivenThat()
        {
            initializationFluent = GivenThat<TargetIsDefaultConstructed>();
        }

        public void GivenThatThrow()
        {
            initializationFluent = GivenThat<TargetInitializerThrows>();
        }

        public void When()
        {
            // A second call replaces expectationFluent, so Then only ever sees the latest action's
            // fluent.
            expectationFluent = initializationFluent.When<TargetIsIncremented>();
        }

        public void ThrowingWhen()
        {
            // The non-generic form expects the base Exception type.
            expectationFluent = initializationFluent.When<ExceptionIsThrown>(typeof(Exception));
        }

        public void ThrowingWhen<TException>() where TException : Exception
        {
            expectationFluent = initializationFluent.When<ExceptionIsThrown>(typeof(TException));
        }

        public void Then()
        {
            // The result is not stored, so repeated Then calls all attach to the same
            // expectationFluent, as in SpecifyingMultiplePostconditionsShouldSucceed.
            expectationFluent.Then<TargetShouldBeGreaterThanItWas>();
        }

        /// <summary>
        /// The cast throws InvalidCastException unless expectationFluent implements
        /// IExceptionExpected; the fixtures reach both ThenThrow methods only after a ThrowingWhen
        /// registration.
        /// </summary>
        public void ThenThrow()
        {
            ((IExceptionExpected)expectationFluent).ThenThrow<Exception>();
        }

        public void ThenThrow<TException>() where TException : Exception
        {
            ((IExceptionExpected)expectationFluent).ThenThrow<TException>();
        }
    }

    public class TargetIsDefaultConstructed : IInitializer<FakeTarget>
    {
        public void SetUp(ref FakeTarget target)
        {
            target = new FakeTarget();
            // Records the starting X, 0 for a new FakeTarget, under "OriginalValue" so the
            // assertion can compare against it after the action.
            this.SetContext("OriginalValue", target.X);

        }
    }

    public class TargetInitializerThrows : IInitializer<FakeTarget>
    {
        public void SetUp(ref FakeTarget target)
        {
            throw new Exception();
        }
    }

    public class TargetIsIncremented : IAction<FakeTarget>
    {
        public void Execute(FakeTarget target)
        {
            // Takes a default-constructed target from 0 to 1.
            target.X++;
        }
    }

    public class ExceptionIsThrown : IAction<FakeTarget>
    {
        private Type exceptionType;

        public ExceptionIsThrown(Type exception)
        {
            exceptionType = exception;
        }

        public void Execute(FakeTarget target)
        {
            // Activator.CreateInstance needs a public parameterless constructor on the type;
            // Exception, ApplicationException and NotSupportedException each have one.
            var e = Activator.CreateInstance(exceptionType) as Exception;
            throw e;
        }
    }

    public class TargetShouldBeGreaterThanItWas : IAssertion<FakeTarget>
    {
        public void Verify(FakeTarget target)
        {
            // Compares with greater-or-equal: after TargetIsIncremented 1 ≥ 0 passes, and equal
            // values pass as well.
            Assert.GreaterOrEqual(target.X, this.GetContext<int>("OriginalValue"));
        }
    }

    public class FakeTarget
    {
        public int X;
    }


    [TestFixture]
    public class SpecifyingPreconditionsIsValidFromInitialState : UnitTest<FakeUnitTest>
    {
        [Test]
        public override void Run()
        {
            GivenThat<UnitTestIsDefaultConstructed>()
                .When<UnitTestRegistersPrecondition>()
                .Then<ItShouldSucceed>();
        }
    }

    [TestFixture]
    public class SpecifyingPreconditionsThenActionsShouldSucceed : UnitTest<FakeUnitTest>
    {
        [Test]
        public override void Run()
        {
            // And<UnitTestRegistersPrecondition> calls GivenThat again, replacing the fluent set
            // by the constructor before the action is registered.
            GivenThat<UnitTestIsDefaultConstructed>()
                .And<UnitTestRegistersPrecondition>()
                .When<UnitTestRegistersAction>()
                .Then<ItShouldSucceed>();
        }
    }

    [TestFixture]
    public class SpecifyingMultiplePreconditionsShouldSucceed : UnitTest<FakeUnitTest>
    {
        [Test]
        public override void Run()
        {
            GivenThat<UnitTestIsDefaultConstructed>()
                .And<UnitTestRegistersPrecondition>()
                .When<UnitTestRegistersPrecondition>()
                .Then<ItShouldSucceed>();
        }
    }

    [TestFixture]
    public class SpecifyingActionsIsValidFromInitialState : UnitTest<FakeUnitTest>
    {
        [Test]
        public override void Run()
        {
            GivenThat<UnitTestIsDefaultConstructed>()
                .When<UnitTestRegistersAction>()
                .Then<ItShouldSucceed>();
        }
    }

    [TestFixture]
    public class SpecifyingActionsThenPostconditionsShouldSucceed : UnitTest<FakeUnitTest>
    {
        [Test]
        public override void Run()
        {
            // The action is registered first because UnitTestRegistersPostcondition dereferences
            // the expectation fluent that the action sets.
            GivenThat<UnitTestIsDefaultConstructed>()
                .And<UnitTestRegistersAction>()
                .When<UnitTestRegistersPostcondition>()
                .Then<ItShouldSucceed>();
        }
    }

    [TestFixture]
    public class SpecifyingActionsThenExceptionalPostconditionsShouldSucceed : UnitTest<FakeUnitTest>
    {
        [Test]
        public override void Run()
        {
            GivenThat<UnitTestIsDefaultConstructed>()
                .And<UnitTestRegistersThrowingAction>()
                .When<UnitTestRegistersExceptionalPostcondition>()
                .Then<ItShouldSucceed>();
        }
    }

    [TestFixture]
    public class SpecifyingMultiplePostconditionsShouldSucceed : UnitTest<FakeUnitTest>
    {
        [Test]
        public override void Run()
        {
            GivenThat<UnitTestIsDefaultConstructed>()
                .And<UnitTestRegistersAction>()
                .And<UnitTestRegistersPostcondition>()
                .When<UnitTestRegistersPostcondition>()
                .Then<ItShouldSucceed>();
        }
    }

    [TestFixture]
    public class AnUnexpectedThrownExceptionShouldYieldTestFailure : UnitTest<FakeUnitTest>
    {
        [Test]
        public override void Run()
        {
            try
            {
                GivenThat<UnitTestIsDefaultConstructed>()
                    .And<UnitTestRegistersPrecondition>()
                    .And<UnitTestRegistersThrowingAction>()
                    .When<UnitTestRegistersDifferentExpectedException>()
                    .Then<ItShouldFail>();

                // Reached only if nothing above threw; Assert.Fail throws AssertionException.
                Assert.Fail();
            }
            catch (AssertionException)
            {
                // Rethrowing keeps NUnit's failure from being swallowed by the general handler
                // below.
                throw;
            }
            catch(Exception)
            {
                // Any other exception reaching this handler ends the test as passed.
                Assert.Pass();
            }
        }
    }

    [TestFixture]
    public class AnUncaughtThrownExceptionShouldYieldTestFailure : UnitTest<FakeUnitTest>
    {
        [Test]
        public override void Run()
        {
            try
            {
                GivenThat<UnitTestIsDefaultConstructed>()
                    .And<UnitTestRegistersPrecondition>()
                    .And<UnitTestRegistersThrowingAction>()
                    .When<UnitTestRegistersPostcondition>()
                    .Then<ItShouldFail>();

                Assert.Fail();
            }
            catch (ApplicationException)
            {
                // Only ApplicationException, the type set up by UnitTestRegistersThrowingAction,
                // counts as a pass; the AssertionException from Assert.Fail or any other exception
                // propagates.
                Assert.Pass();
            }
        }
    }
}
