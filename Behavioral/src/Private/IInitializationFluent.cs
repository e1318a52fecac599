/*
 * Lets an initializer bundle chain further initializer types with And.
 */
namespace Behavioral.Private
{
    public interface IInitializationFluent
    {
        IInitializationFluent And<TInitializer>()
            where TInitializer : IInitializerMarker;
    }
}
