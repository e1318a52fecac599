/*
 * Error handlers run after a setup step throws. They take either no argument or the current
 * target, and they can read and write context.
 */
using Behavioral.Private;

namespace Behavioral
{
    // Default handler
    public interface IErrorHandler :
        IErrorHandlerMarker,
        IContextGetter,
        IContextSetter
    {
        void OnError();
    }

    // Typed
    public interface IErrorHandler<TTarget> :
        IErrorHandlerMarker,
        IContextGetter,
        IContextSetter
    {
        void OnError(TTarget target);
    }
}
