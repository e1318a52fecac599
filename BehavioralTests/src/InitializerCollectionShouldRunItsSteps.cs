/*
 * Tests that an InitializerCollection runs the initializers added to it in the order they were
 * added, each one seeing the target the one before it left. DigitIsAppended moves X up one decimal
 * place and adds its digit, so the final number records the order the steps ran in.
 */
using NUnit.Framework;

namespace Behavioral.Tests
{
    public class DigitIsAppended : IInitializer<FakeTarget>
    {
        private int digit;

        public DigitIsAppended(int digit)
        {
            this.digit = digit;
        }

        public void SetUp(ref FakeTarget target)
        {
            // Worked example: X is 1 and digit is 2, so X becomes 1 * 10 + 2 = 12.
            target.X = target.X * 10 + digit;
        }
    }

    public class TargetIsBuiltDigitByDigit : InitializerCollection<FakeTarget>
    {
        public TargetIsBuiltDigitByDigit()
        {
            // Order matters. The target is built first, then 1 and 2 are appended. If the two
            // digits were added the other way round, X would be 21 instead of 12.
            AddInitializer(new TargetIsDefaultConstructed());
            AddInitializer(new DigitIsAppended(1));
            AddInitializer(new DigitIsAppended(2));
        }
    }

    public class XShouldBe : IAssertion<FakeTarget>
    {
        private int expected;

        public XShouldBe(int expected)
        {
            this.expected = expected;
        }

        public void Verify(FakeTarget target)
        {
            Assert.AreEqual(expected, target.X);
        }
    }

    [TestFixture]
    public class AnInitializerCollectionShouldRunItsInitializersInTurn : UnitTest<FakeTarget>
    {
        [Test]
        public override void Run()
        {
            // Built as 0, then 1, then 12; the action adds 1.
            GivenThat<TargetIsBuiltDigitByDigit>()
                .When<TargetIsIncremented>()
                .Then<XShouldBe>(13);
        }
    }
}
