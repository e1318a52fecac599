namespace Behavioral.Private
{
    /// <summary>
    /// Lets a step read the per-thread context through ContextExtensionMethods.GetContext.
    /// </summary>
    public interface IContextGetter
    {
    }

    /// <summary>
    /// Lets a step write the per-thread context through ContextExtensionMethods.SetContext.
    /// </summary>
    public interface IContextSetter
    {
    }

    /// <summary>
    /// Reads the context by Type, for steps run by reflection.
    /// </summary>
    internal interface IContextGetterInternal
    {
    }

    /// <summary>
    /// Writes the context by Type, for steps run by reflection.
    /// </summary>
    internal interface IContextSetterInternal
    {
    }

    /// <summary>
    /// Empties the context when a new scenario starts.
    /// </summary>
    internal interface IContextClearerInternal
    {
    }
}
