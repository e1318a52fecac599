/*
 * Tests ThenThrow. When the action throws nothing, ThenThrow fails with an Exception whose message
 * names the expected type. When the action throws a subclass of the expected type, ThenThrow
 * accepts it.
 */
using System;
using NUnit.Framework;

namespace Behavioral.Tests
{
    [TestFixture]
    public class ThenThrowShouldFailWhenNothingWasThrown : UnitTest<FakeTarget>
    {
        [Test]
        public override void Run()
        {
            var expectation = GivenThat<TargetIsDefaultConstructed>()
                .When<TargetIsIncremented>();

            // NUnit's Assert.Throws matches the exact type, so the failure must be a plain
            // Exception and not a subclass of it.
            var e = Assert.Throws<Exception>(() => expectation.ThenThrow<ApplicationException>());
            Assert.AreEqual("Expected exception 'System.ApplicationException', but none was thrown.", e.Message);
        }
    }

    [TestFixture]
    public class ThenThrowShouldAcceptASubclassOfTheExpectedException : UnitTest<FakeTarget>
    {
        [Test]
        public override void Run()
        {
            GivenThat<TargetIsDefaultConstructed>()
                .When<ExceptionIsThrown>(typeof(ArgumentNullException))
                .ThenThrow<ArgumentException>();
        }
    }
}
