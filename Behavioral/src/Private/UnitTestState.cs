using System;

namespace Behavioral.Private
{
    // Represents the base IUnitTestState interface, which defines the generic-independent
    // stages where the tests and assertions can be decorated.
    internal interface IUnitTestStateBase<TTarget>
    {
        /// <summary>
        /// The initializer type is built from constructorParameters to set up the subject before
        /// any When stage runs.
        /// </summary>
        IInitializationFluent<TTarget> GivenThat<TInitializer>(params object[] constructorParameters)
            where TInitializer : IInitializer<TTarget>;

        void When(Action actionDelegate);

        void ThenThrow<TException>()
            where TException : Exception;
    }

    // Defines the decorators interface for the When and Then methods defined without a
    // specific return type declared (Action, Action&lt;TTarget&gt;, &lt;TAction&gt;, or
    // &lt;TAssertion&gt;.
    internal interface IUnitTestState<TTarget> : IUnitTestStateBase<TTarget>
    {
        /// <summary>
        /// The assertion type is built from constructorParameters, so they must match one of its
        /// constructors; the returned fluent lets further assertions be chained.
        /// </summary>
        IAssertionFluent<TTarget> Then<TAssertion>(params object[] constructorParameters)
            where TAssertion : IAssertion<TTarget>;

        void When(Action<TTarget> actionDelegate);

        /// <summary>
        /// The action type is built from args to act on the subject.
        /// </summary>
        void When<TAction>(params object[] args)
            where TAction : IAction<TTarget>;
    }

    // Defines the decorators interface for the When and Then methods defined with a
    // specific return type declared (Func&lt;TTarget, TReturnType&gt;, &lt;TAction&gt;,
    // or &lt;TAssertion&gt;.
    internal interface IUnitTestState<TTarget, TReturnType> : IUnitTestStateBase<TTarget>
    {
        /// <summary>
        /// Same as the no-result Then, but TAssertion must also accept the TReturnType value that
        /// the When stage produced.
        /// </summary>
        IAssertionFluent<TTarget, TReturnType> Then<TAssertion>(params object[] constructorParameters)
            where TAssertion : IAssertion<TTarget, TReturnType>;

        void When(Function<TTarget, TReturnType> actionDelegate);

        void When<TAction>(params object[] args)
            where TAction : IAction<TTarget, TReturnType>;
    }
}
