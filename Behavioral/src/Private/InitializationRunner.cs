/*
 * Dispatches a setup, tear-down or error-handling step to the method that matches the interfaces
 * it implements. Each entry point tries the untyped interface first, then the one typed to the
 * test target, and returns after the first match. When neither matches, a reflection fallback
 * takes the step's single generic interface of that kind. It reads the value for the interface's
 * type argument from thread context, calls the method with it, and writes the value back, so a
 * step typed on a context type acts on shared state. Setup also accepts actions, including
 * value-returning ones.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Behavioral.Private
{
    public class InitializationRunner : IContextGetterInternal, IContextSetterInternal
    {
        public void SetUp<TInitializer, TTarget>(TInitializer initializer, ref TTarget target)
            where TInitializer: IInitializerMarker
        {
            // Order matters: an object that implements both IInitializer and IInitializer<TTarget>
            // gets only the parameterless SetUp.
            if (initializer is IInitializer)
            {
                ((IInitializer) initializer).SetUp();
                return;
            }

            // The target is passed on by ref, so a replacement reaches the test's target field.
            if (initializer is IInitializer<TTarget>)
            {
                ((IInitializer<TTarget>) initializer).SetUp(ref target);
                return;
            }

            if (initializer is IAction)
            {
                ((IAction) initializer).Execute();
                return;
            }

            // Actions receive the target by value and cannot replace it.
            if (initializer is IAction<TTarget>)
            {
                ((IAction<TTarget>)initializer).Execute(target);
                return;
            }

            // Reached, for example, by an initializer bundle implementing IInitializer<IUnitTest>
            // when the test target is some other type. That bundle then goes through
            // ContextualRun.
            if (!RunActionAsInitializer(initializer, target))
            {
                ContextualRun(initializer, typeof(IInitializer<>), "SetUp");
            }
        }

        public void TearDown<TInitializer, TTarget>(TInitializer initializer, TTarget target)
            where TInitializer: ITearDownMarker
        {
            if (initializer is ITearDown)
            {
                ((ITearDown) initializer).TearDown();
                return;
            }

            if (initializer is ITearDown<TTarget>)
            {
                ((ITearDown<TTarget>) initializer).TearDown(target);
                return;
            }

            ContextualRun(initializer, typeof(ITearDown<>), "TearDown");
        }

        public void OnError<TInitializer, TTarget>(TInitializer initializer, TTarget target)
        {
            if (initializer is IErrorHandler)
            {
                ((IErrorHandler) initializer).OnError();
                return;
            }

            if (initializer is IErrorHandler<TTarget>)
            {
                ((IErrorHandler<TTarget>) initializer).OnError(target);
                return;
            }

            ContextualRun(initializer, typeof (IErrorHandler<>), "OnError");
        }

        /// <summary>
        /// Handles IAction&lt;,&gt;, which none of the earlier checks cover. SingleOrDefault throws
        /// if the type implements IAction&lt;,&gt; for more than one type pair. The value returned
        /// by Execute is discarded.
        /// </summary>
        private bool RunActionAsInitializer<TInitializer, TTarget>(TInitializer initializer, TTarget target)
        {
            Type initializerType = initializer.GetType();

            // Special handling for IAction<,>, because doesn't derive from IInitializer<>
            Type actionInterface = initializerType
                .GetInterfaces()
                .SingleOrDefault(type =>
                    type.IsGenericType && type.GetGenericTypeDefinition() == typeof (IAction<,>)
                );

            bool ran = false;
            if (actionInterface != null)
            {
                initializerType.InvokeMember(
                    "Execute",
                    BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public,
                    null,
                    initializer,
                    new object[] { target }
                );
                ran = true;
            }


            return ran;
        }

        /// <summary>
        /// Example: a step implementing IInitializer&lt;Database&gt; gets context[Database], which
        /// is null if unset. SetUp(ref Database) is then invoked through the interface. Any
        /// reassignment lands in the argument array and is stored back under Database. A step with
        /// no matching interface is silently skipped.
        /// </summary>
        private void ContextualRun<TInitializer>(TInitializer initializer, Type genericInterfaceType, string targetMethod)
        {
            Type initializerType = initializer.GetType();

            // Check for initializer
            Type contextualInterface = initializerType
                .GetInterfaces()
                .SingleOrDefault(type =>
                    type.IsGenericType && type.GetGenericTypeDefinition() == genericInterfaceType
                );

            if (contextualInterface != null)
            {
                var genericArguments = contextualInterface.GetGenericArguments();

                // Ensure sensible number of generic types
                if (genericArguments.Length == 1)
                {
                    var contextParameter = genericArguments[0];

                    // The array is kept in a variable because reflection writes ref arguments back
                    // into it. The write-back below reads it from there.
                    var parameterObject = new[] { this.GetContext(contextParameter) };

                    var interfaceType = genericInterfaceType.MakeGenericType(contextParameter);

                    interfaceType.InvokeMember(
                        targetMethod,
                        BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public,
                        null,
                        initializer,
                        parameterObject
                    );


                    // For TearDown and OnError, whose parameter is not by ref, the same value is
                    // written back unchanged.
                    this.SetContext(contextParameter, parameterObject[0]);
                }
            }
        }
    }
}
