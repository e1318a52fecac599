/*
 * Test base for an action on the target that returns nothing. When stores the action, and Then and
 * the chained And queue assertions. RunAction runs the action during Act, and Assert then calls
 * each queued assertion with the target in the order added.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;

namespace Testing
{
    public abstract class UnitTest<TTarget> : UnitTestBase<TTarget>, IAssertionFluent<TTarget>
    {
        private ICollection<IAssertion<TTarget>> assertions;
        private Action<TTarget> action;

        protected UnitTest() : base()
        {
            assertions = new List<IAssertion<TTarget>>();
        }

        protected IAssertionFluent<TTarget> Then(IAssertion<TTarget> assertion)
        {
            assertions.Add(assertion);
            return this;
        }

        IAssertionFluent<TTarget> IAssertionFluent<TTarget>.And(IAssertion<TTarget> assertion)
        {
            return this.Then(assertion);
        }

        protected IAssertionFluent<TTarget> Then<TAssertion>(params object[] constructorParameters) where TAssertion : IAssertion<TTarget>
        {
            // Builds the assertion from a TAssertion constructor that matches these arguments, so
            // one assertion type can be reused with different expected values.
            var assertion = Activator.CreateInstance(typeof(TAssertion), constructorParameters) as IAssertion<TTarget>;
            assertions.Add(assertion);
            return this;
        }

        IAssertionFluent<TTarget> IAssertionFluent<TTarget>.And<TAssertion>(params object[] constructorParameters)
        {
            return this.Then<TAssertion>(constructorParameters);
        }

        public override void Assert()
        {
            foreach (var assertion in assertions)
            {
                // Passes the target field, which setup steps may have replaced during Arrange.
                assertion.Verify(target);
            }
        }

        protected void When(Action<TTarget> action)
        {
            this.action = action;
        }

        protected override void RunAction(TTarget target)
        {
            this.action(target);
        }
    }
}
