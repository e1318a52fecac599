/*
 * Setup steps, either untyped or given the target by ref. The ref parameter lets a step assign a
 * new target that the caller then sees.
 */
using Behavioral.Private;

namespace Behavioral
{
    // Default initializer
    public interface IInitializer :
        IInitializerMarker,
        IContextGetter,
        IContextSetter
    {
        void SetUp();
    }

    // Typed initializer
    public interface IInitializer<TTarget> :
        IInitializerMarker,
        IContextGetter,
        IContextSetter
    {
        void SetUp(ref TTarget target);
    }
}
