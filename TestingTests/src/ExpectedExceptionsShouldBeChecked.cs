/*
 * Tests expected-exception checks in UnitTest, where the steps are declared in the constructor.
 * The first two classes throw the expected exception, and one of them also adds an assertion typed
 * on Exception. The two Explicit classes are meant to fail. ExpectedExceptionsShouldBeChecked
 * drives them by hand, calling Arrange and then Act, and checks what Act throws: an
 * AssertionException when nothing was thrown, and the action's own exception when it is of another
 * type.
 */
using System;
using NUnit.Framework;

namespace Testing.Tests
{
    public class ACounterThatIsNotReadyShouldThrow : UnitTest<Counter>
    {
        public ACounterThatIsNotReadyShouldThrow()
        {
            GivenThat<CounterIsCreated>();
            When(counter => throw new InvalidOperationException());
            ThenThrow<InvalidOperationException>();
        }
    }

    public class ACounterWithAnExceptionCheckThatIsNotGenericShouldThrow : UnitTest<Counter>
    {
        public ACounterWithAnExceptionCheckThatIsNotGenericShouldThrow()
        {
            GivenThat<CounterIsCreated>();
            When(counter => throw new InvalidOperationException());
            // ExceptionIsNotNull is typed on Exception rather than Counter, so this case checks
            // that such an assertion can sit alongside ThenThrow.
            Then(new ExceptionIsNotNull());
            ThenThrow<InvalidOperationException>();
        }
    }

    public class ExceptionIsNotNull : IAssertion<Exception>
    {
        public void Verify(Exception exceptionThrown)
        {
            Assert.IsNotNull(exceptionThrown);
        }
    }

    /// <summary>
    /// Explicit keeps NUnit from running this class by itself, because it is expected to fail.
    /// </summary>
    [Explicit("Meant to fail: run by ExpectedExceptionsShouldBeChecked")]
    public class ACounterThatThrowsNothing : UnitTest<Counter>
    {
        public ACounterThatThrowsNothing()
        {
            GivenThat<CounterIsCreated>();
            When(counter => counter.Value++);
            ThenThrow<InvalidOperationException>();
        }
    }

    [Explicit("Meant to fail: run by ExpectedExceptionsShouldBeChecked")]
    public class ACounterThatThrowsAnotherException : UnitTest<Counter>
    {
        public ACounterThatThrowsAnotherException()
        {
            GivenThat<CounterIsCreated>();
            When(counter => throw new ArgumentException());
            ThenThrow<InvalidOperationException>();
        }
    }

    [TestFixture]
    public class ExpectedExceptionsShouldBeChecked
    {
        [Test]
        public void ActShouldFailWhenTheActionThrowsNothingOrAnotherException()
        {
            var throwsNothing = new ACounterThatThrowsNothing();
            // Arrange runs before Act, in the same order the test runner would use.
            throwsNothing.Arrange();
            // No exception was thrown, so Act reports an NUnit failure.
            Assert.Throws<AssertionException>(throwsNothing.Act);

            var throwsAnother = new ACounterThatThrowsAnotherException();
            throwsAnother.Arrange();
            // The mismatched ArgumentException is expected to come out of Act unchanged, not
            // wrapped in an assertion failure.
            Assert.Throws<ArgumentException>(throwsAnother.Act);
        }
    }
}
