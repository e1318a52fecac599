/*
 * MSTest cases that drive a Calculator through a given/when/then chain: initializers build the
 * calculator and store context values, AddingTwoNumbers calls Add, and either ResultShouldEqual or
 * an expected exception checks the outcome. ResultShouldEqual reads back the context that
 * CalculatorIsDefaultConstructed stored, so the two must be used together in one test.
 */
namespace Calculator.MSTest
{
    using System;
    using Behavioral;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    [TestClass]
    public class AddingTwoPositiveNumbersShouldGiveCorrectResult : UnitTest<Calculator, int>
    {
        [TestMethod]
        public override void Run()
        {
            // Traced: Add(13, 45) gives 13 + 45 = 58, the value ResultShouldEqual compares
            // against.
            GivenThat<CalculatorIsDefaultConstructed>()
                .When<AddingTwoNumbers>(13, 45)
                .Then<ResultShouldEqual>(58);
        }
    }

    [TestClass]
    public class AddingNumbersThatCauseOverflowShouldThrowOverflowException : UnitTest<Calculator, int>
    {
        [TestMethod]
        public override void Run()
        {
            // One addition, 23 + 32 = 55, runs as set-up before the step under test; the test
            // expects Add(int.MaxValue, 1) to raise OverflowException.
            GivenThat<CalculatorIsDefaultConstructed>().And<NoopInitializerWithoutContext>().And<EditingInitializerWithContext>().And<NoopInitializerWithContext>().And<NoopInitializerWithWrongContext>()
                .And<AddingTwoNumbers>(23, 32)
                .When<AddingTwoNumbers>(int.MaxValue, 1)
                .ThenThrow<OverflowException>();
        }
    }

    [TestClass]
    public class AddingNumbersThatCauseOverflowToACalculatorReadyToRunShouldThrowOverflowException : UnitTest<Calculator, int>
    {
        [TestMethod]
        public override void Run()
        {
            // The one set-up step is a collection; the calculator comes from the steps it registers.
            GivenThat<CalculatorIsReadyToRun>()
                .When<AddingTwoNumbers>(int.MaxValue, 1)
                .ThenThrow<OverflowException>();
        }
    }

    public class CalculatorIsDefaultConstructed : IInitializer<Calculator>
    {
        public void SetUp(ref Calculator calculator)
        {
            calculator = new Calculator();
            // This unnamed int context is read back by GetContext<int>() in ResultShouldEqual,
            // which expects int.MaxValue.
            this.SetContext(int.MaxValue);
            this.SetContext("one", 1);
            this.SetContext("two", 2);
            this.SetContext("three", 3);
        }
    }

    public class NoopInitializerWithoutContext : IInitializer
    {
        public void SetUp()
        {
            // noop
        }
    }

    public class EditingInitializerWithContext : IInitializer<int>
    {
        public void SetUp(ref int value)
        {
            // Replaces whatever int is passed by reference with int.MinValue.
            value = int.MinValue;
        }
    }

    public class NoopInitializerWithContext : IInitializer<int>
    {
        public void SetUp(ref int value)
        {
            // noop
        }
    }

    public class NoopInitializerWithWrongContext : IInitializer<string>
    {
        public void SetUp(ref string value)
        {
            // noop
        }
    }

    public class AddingTwoNumbers : IAction<Calculator, int>
    {
        private int x;
        private int y;

        public AddingTwoNumbers(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// The sum from Add is this action's int result, matching the second type argument of
        /// UnitTest&lt;Calculator, int&gt;.
        /// </summary>
        public int Execute(Calculator target)
        {
            return target.Add(this.x, this.y);
        }
    }

    public class ResultShouldEqual : IAssertion<Calculator, int>
    {
        private int expected;
        
        public ResultShouldEqual(int expected)
        {
            this.expected = expected;
        }

        public void Verify(Calculator target, int returnValue)
        {
            Assert.IsNotNull(target);
            Assert.AreEqual(this.expected, returnValue);
            // These four checks pass only when the values were stored as in
            // CalculatorIsDefaultConstructed: int.MaxValue unnamed, then 1, 2 and 3 under "one",
            // "two" and "three".
            Assert.AreEqual(int.MaxValue, this.GetContext<int>());
            Assert.AreEqual(1, this.GetContext<int>("one"));
            Assert.AreEqual(2, this.GetContext<int>("two"));
            Assert.AreEqual(3, this.GetContext<int>("three"));
        }
    }
}
