/*
 * Delegate from one parameter to a result. It is used for the value-returning When.
 */
namespace Behavioral.Private
{
    public delegate TResult Function<in T, out TResult>(T parameter);
}
