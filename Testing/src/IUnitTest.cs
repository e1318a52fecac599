/*
 * Declares the three test phases: Arrange, Act, then Assert.
 */
namespace Testing
{
    public interface IUnitTest
    {
        void Arrange();
        void Act();
        void Assert();
    }
}
