namespace Calculator
{
    /// <summary>
    /// The class the example tests; a sum outside the int range throws OverflowException.
    /// </summary>
    public class Calculator
    {
        public int Add(int x, int y)
        {
            return checked(x + y);
        }
    }
}
