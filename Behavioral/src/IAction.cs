/*
 * Three action shapes: one with no argument, one taking the test target, and one taking the target
 * and returning a value. Each carries the initializer marker so it can also run as a setup step.
 */
using Behavioral.Private;

namespace Behavioral
{
    public interface IAction :
        IInitializerMarker,
        IContextGetter,
        IContextSetter
    {
        void Execute();
    }

    public interface IAction<TTarget> :
        IInitializerMarker,
        IContextGetter,
        IContextSetter
    {
        void Execute(TTarget target);
    }

    public interface IAction<TTarget, TReturnType> :
        IInitializerMarker,
        IContextGetter,
        IContextSetter
    {
        TReturnType Execute(TTarget target);
    }

}
