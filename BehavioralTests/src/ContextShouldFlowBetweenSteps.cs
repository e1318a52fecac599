/*
 * Tests that values put into the scenario context carry from one step to the next, stay on the
 * thread that wrote them, and do not survive into a new scenario. CountIsSet writes an int with
 * SetContext. CountIsDoubled is typed on int, gets that value by ref, and its assignment becomes
 * what later steps read. The assertions read the value back with GetContext. The second fixture
 * writes a named value before GivenThat and expects it to be gone once the scenario runs.
 */
using System.Threading;
using NUnit.Framework;

namespace Behavioral.Tests
{
    public class CountIsSet : IInitializer
    {
        private int count;

        public CountIsSet(int count)
        {
            this.count = count;
        }

        public void SetUp()
        {
            // The value is stored as an int, so later steps typed on int and GetContext<int>()
            // both see it.
            this.SetContext(count);
        }
    }

    public class CountIsDoubled : IInitializer<int>
    {
        public void SetUp(ref int count)
        {
            // Assigning through ref replaces the stored value. With 3 set, two doublings give 6
            // and then 12, which is what the first fixture expects.
            count *= 2;
        }
    }

    public class CountShouldBe : IAssertion<FakeTarget>
    {
        private int expected;

        public CountShouldBe(int expected)
        {
            this.expected = expected;
        }

        public void Verify(FakeTarget target)
        {
            // Reads the context rather than the target, so the target parameter goes unused.
            Assert.AreEqual(expected, this.GetContext<int>());
        }
    }

    /// <summary>
    /// Reads the context from this thread and from another one.
    /// </summary>
    public class ContextShouldStayInItsScenarioAndThread : IAssertion<FakeTarget>
    {
        public void Verify(FakeTarget target)
        {
            // -1 tells a lambda that never ran apart from a read that returned the default 0.
            var seenOnAnotherThread = -1;
            var thread = new Thread(() => seenOnAnotherThread = this.GetContext<int>());
            thread.Start();
            // Join makes sure the other thread has written seenOnAnotherThread before it is
            // asserted.
            thread.Join();

            Assert.AreEqual(3, this.GetContext<int>());
            // A fresh thread sees the int default 0, not this thread's 3, so the context is kept
            // per thread.
            Assert.AreEqual(0, seenOnAnotherThread);
            // The named value written before GivenThat reads back as 0, so starting the scenario
            // emptied the context.
            Assert.AreEqual(0, this.GetContext<int>("Leftover"));
        }
    }

    [TestFixture]
    public class AContextualInitializerShouldReplaceItsContextValue : UnitTest<FakeTarget>
    {
        [Test]
        public override void Run()
        {
            // 3 doubled twice: the second step sees what the first one assigned.
            GivenThat<TargetIsDefaultConstructed>()
                .And<CountIsSet>(3)
                .And<CountIsDoubled>()
                .And<CountIsDoubled>()
                .When<TargetIsIncremented>()
                .Then<CountShouldBe>(12);
        }
    }

    [TestFixture]
    public class TheContextShouldBeKeptPerThreadAndPerScenario : UnitTest<FakeTarget>
    {
        [Test]
        public override void Run()
        {
            // Left by an earlier scenario on this thread; GivenThat starts afresh.
            this.SetContext("Leftover", 1);

            GivenThat<TargetIsDefaultConstructed>()
                .And<CountIsSet>(3)
                .When<TargetIsIncremented>()
                .Then<ContextShouldStayInItsScenarioAndThread>();
        }
    }
}
