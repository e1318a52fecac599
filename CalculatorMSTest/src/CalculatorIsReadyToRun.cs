/*
 * Registers one chain of initializers for the test setup: GivenThat starts with
 * CalculatorIsDefaultConstructed, and four And calls add the rest in listed order.
 */
namespace Calculator.MSTest
{
    using Behavioral;

    public class CalculatorIsReadyToRun : InitializerCollection
    {
        
        protected override void Register()
        {
            base.GivenThat<CalculatorIsDefaultConstructed>()
                .And<NoopInitializerWithoutContext>()
                .And<EditingInitializerWithContext>()
                .And<NoopInitializerWithContext>()
                .And<NoopInitializerWithWrongContext>();
        }
    }
}
