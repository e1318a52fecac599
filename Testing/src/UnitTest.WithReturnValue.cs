/*
 * Test base for an action on the target that returns a value. When stores the function, and Then
 * and the And chain queue assertions. RunAction calls the function during Act and keeps the
 * result. Assert later passes the target and that result to each queued assertion in the order
 * added.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;

namespace Testing
{
    public abstract class UnitTest<TTarget, TReturnType> : UnitTestBase<TTarget>, IAssertionFluent<TTarget, TReturnType>
    {
        private Func<TTarget, TReturnType> action;
        private ICollection<IAssertion<TTarget, TReturnType>> assertions;
        private TReturnType returnValue;

        protected UnitTest() : base()
        {
            assertions = new List<IAssertion<TTarget, TReturnType>>();
        }

        protected IAssertionFluent<TTarget, TReturnType> Then(IAssertion<TTarget, TReturnType> assertion)
        {
            assertions.Add(assertion);
            return this;
        }

        /// <summary>
        /// Explicit implementation, so And is reachable only through the returned fluent interface
        /// and fills the same list as Then.
        /// </summary>
        IAssertionFluent<TTarget, TReturnType> IAssertionFluent<TTarget, TReturnType>.And(IAssertion<TTarget, TReturnType> assertion)
        {
            return this.Then(assertion);
        }

        protected IAssertionFluent<TTarget, TReturnType> Then<TAssertion>(params object[] constructorParameters) where TAssertion : IAssertion<TTarget, TReturnType>
        {
            // Activator picks the public TAssertion constructor that matches these arguments and
            // throws if none matches.
            var assertion = Activator.CreateInstance(typeof(TAssertion), constructorParameters) as IAssertion<TTarget, TReturnType>;
            assertions.Add(assertion);
            return this;
        }

        IAssertionFluent<TTarget, TReturnType> IAssertionFluent<TTarget, TReturnType>.And<TAssertion>(params object[] constructorParameters)
        {
            return this.Then<TAssertion>(constructorParameters);
        }

        protected void When(Func<TTarget, TReturnType> action)
        {
            this.action = action;
        }

        protected override void RunAction(TTarget target)
        {
            // Kept in a field because Assert runs later, as a separate phase, and needs this
            // value.
            this.returnValue = this.action(target);
        }

        public override void Assert()
        {
            foreach (var assertion in assertions)
            {
                assertion.Verify(target, returnValue);
            }
        }
    }
}
