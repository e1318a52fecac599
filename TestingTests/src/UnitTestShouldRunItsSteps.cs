/*
 * Tests that UnitTest runs its set-ups in turn, then the action, then every assertion. Steps can
 * be given by type with constructor arguments or as ready-made instances. The TearDown methods
 * check target.Checks to confirm that each assertion ran. The second class uses UnitTest<Counter,
 * int>, whose action returns a value.
 */
using NUnit.Framework;

namespace Testing.Tests
{
    public class ACounterBuiltDigitByDigitShouldBeIncremented : UnitTest<Counter>
    {
        public ACounterBuiltDigitByDigitShouldBeIncremented()
        {
            // Created, then 1, then 12; the action adds 1.
            GivenThat<CounterIsCreated>()
                .And<DigitIsAppended>(1)
                .And(new DigitIsAppended(2));
            When(counter => counter.Value++);
            Then<ValueShouldBe>(13)
                .And(new ValueShouldBe(13));
        }

        [TearDown]
        public void BothChecksShouldHaveRun()
        {
            // Two assertions were given, one by type and one as an instance, so two checks are
            // expected.
            NUnit.Framework.Assert.AreEqual(2, target.Checks);
        }
    }

    public class IncrementingACounterShouldReturnItsNewValue : UnitTest<Counter, int>
    {
        public IncrementingACounterShouldReturnItsNewValue()
        {
            GivenThat(new CounterIsCreated())
                .And<DigitIsAppended>(4);
            // 4 is appended to a fresh counter and then incremented, so 5 is expected.
            When(counter => ++counter.Value);
            Then<ValueShouldBe>(5);
        }

        [TearDown]
        public void TheCheckShouldHaveRun()
        {
            // Only one assertion was given, so only one check is expected.
            NUnit.Framework.Assert.AreEqual(1, target.Checks);
        }
    }
}
