/*
 * Tests when tear-downs and error handlers are called. JournalIsKept puts a shared Journal into
 * the context, and every step writes its calls into that list, so the tests can check the order
 * once the scenario is over. The watched steps cover three forms: one typed on a context value,
 * one typed on the target, and one untyped. In the first test the action throws, and the
 * tear-downs are still expected to run. In the second test a set-up throws, and the error handlers
 * of every step up to and including the failing one are expected to run before the tear-downs.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;

namespace Behavioral.Tests
{
    /// <summary>
    /// What the steps of a scenario were called for, in order.
    /// </summary>
    public class Journal : List<string>
    {
    }

    /// <summary>
    /// SetUp stores the journal the test passed in. TearDown and OnError then receive it as a
    /// parameter typed on Journal, which hides the field, and both write to that same list.
    /// </summary>
    public class JournalIsKept : IInitializer, ITearDown<Journal>, IErrorHandler<Journal>
    {
        private Journal journal;

        public JournalIsKept(Journal journal)
        {
            this.journal = journal;
        }

        public void SetUp()
        {
            this.SetContext(journal);
        }

        public void TearDown(Journal journal)
        {
            journal.Add("contextual tear-down");
        }

        public void OnError(Journal journal)
        {
            journal.Add("contextual error");
        }
    }

    public class TargetIsWatched : IInitializer<FakeTarget>, ITearDown<FakeTarget>, IErrorHandler<FakeTarget>
    {
        public void SetUp(ref FakeTarget target)
        {
            // Replaces the target, so X starts at the value a new FakeTarget has. The journal
            // entries expect that to be 0.
            target = new FakeTarget();
        }

        public void TearDown(FakeTarget target)
        {
            // Gets the journal from the context, because this step holds no reference to it.
            this.GetContext<Journal>().Add("typed tear-down " + target.X);
        }

        public void OnError(FakeTarget target)
        {
            this.GetContext<Journal>().Add("typed error " + target.X);
        }
    }

    public class StepIsWatched : IInitializer, ITearDown, IErrorHandler
    {
        public void SetUp()
        {
        }

        public void TearDown()
        {
            this.GetContext<Journal>().Add("untyped tear-down");
        }

        public void OnError()
        {
            this.GetContext<Journal>().Add("untyped error");
        }
    }

    public class SetUpFails : IInitializer, IErrorHandler
    {
        public void SetUp()
        {
            throw new ApplicationException();
        }

        public void OnError()
        {
            // The expected journal lists this entry after the other handlers, so the step whose
            // SetUp threw is told as well.
            this.GetContext<Journal>().Add("failing step's error");
        }
    }

    [TestFixture]
    public class TearDownsShouldRunAfterTheActionEvenWhenItThrows : UnitTest<FakeTarget>
    {
        [Test]
        public override void Run()
        {
            // Created here so the test can still inspect it after the scenario has finished.
            var journal = new Journal();

            GivenThat<JournalIsKept>(journal)
                .And<TargetIsWatched>()
                .And<StepIsWatched>()
                .When(target =>
                {
                    // Incremented before the throw, so the typed tear-down records X as 1.
                    target.X++;
                    throw new ApplicationException();
                })
                .ThenThrow<ApplicationException>();

            // The tear-downs are expected in the same order the steps were given.
            CollectionAssert.AreEqual(
                new[] { "contextual tear-down", "typed tear-down 1", "untyped tear-down" },
                journal);
        }
    }

    [TestFixture]
    public class AFailingSetUpShouldReachTheErrorHandlersGivenUpToIt : UnitTest<FakeTarget>
    {
        [Test]
        public override void Run()
        {
            var journal = new Journal();

            GivenThat<JournalIsKept>(journal)
                .And<TargetIsWatched>()
                .And<StepIsWatched>()
                .And<SetUpFails>()
                .When<TargetIsIncremented>()
                .ThenThrow<ApplicationException>();

            // Error entries expect X to be 0 and tear-down entries expect 1. So the handlers are
            // expected to run before the action changes the target, and the tear-downs after it.
            CollectionAssert.AreEqual(
                new[]
                {
                    "contextual error", "typed error 0", "untyped error", "failing step's error",
                    "contextual tear-down", "typed tear-down 1", "untyped tear-down"
                },
                journal);
        }
    }
}
