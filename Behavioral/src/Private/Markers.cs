namespace Behavioral.Private
{
    /// <summary>
    /// Marks a step that can run during set-up: initializers and actions.
    /// </summary>
    public interface IInitializerMarker
    {
    }

    /// <summary>
    /// Marks a step that is torn down after the action has run.
    /// </summary>
    public interface ITearDownMarker
    {
    }

    /// <summary>
    /// Marks a step that is told when a set-up step throws.
    /// </summary>
    public interface IErrorHandlerMarker
    {
    }
}
