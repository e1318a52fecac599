/*
 * Provides a counter target, initializers that create it and append decimal digits to its value,
 * and an assertion that checks the value; creating it, then appending 1 and then 2, gives 12.
 */
using NUnit.Framework;

namespace Testing.Tests
{
    /// <summary>
    /// The target of the scenarios below.
    /// </summary>
    public class Counter
    {
        public int Value;

        // How many checks have looked at this counter, so a scenario can tell its checks ran.
        public int Checks;
    }

    public class CounterIsCreated : IInitializer<Counter>
    {
        public void Prepare(ref Counter counter)
        {
            // Replaces the incoming reference, so this must run before DigitIsAppended, which
            // throws on a null counter.
            counter = new Counter();
        }
    }

    public class DigitIsAppended : IInitializer<Counter>
    {
        private int digit;

        public DigitIsAppended(int digit)
        {
            this.digit = digit;
        }

        public void Prepare(ref Counter counter)
        {
            counter.Value = counter.Value * 10 + digit;
        }
    }

    public class ValueShouldBe : IAssertion<Counter>, IAssertion<Counter, int>
    {
        private int expected;

        public ValueShouldBe(int expected)
        {
            this.expected = expected;
        }

        public void Verify(Counter counter)
        {
            Assert.AreEqual(expected, counter.Value);
            // Reached only when the value matched, since a failing Assert.AreEqual throws first.
            counter.Checks++;
        }

        public void Verify(Counter counter, int returnValue)
        {
            Assert.AreEqual(expected, returnValue);
            // The returned value is checked before the counter's own value.
            Verify(counter);
        }
    }
}
