/*
 * Tear-down steps run after the action. They take either no argument or the target, and they can
 * read and write context.
 */
using Behavioral.Private;

namespace Behavioral
{
    // Untyped tear-down
    public interface ITearDown :
        ITearDownMarker,
        IContextGetter,
        IContextSetter
    {
        void TearDown();
    }

    // Typed tear-down
    public interface ITearDown<TTarget> :
        ITearDownMarker,
        IContextGetter,
        IContextSetter
    {
        void TearDown(TTarget target);
    }
}
