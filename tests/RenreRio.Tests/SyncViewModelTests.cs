/*
 * Tests run queued sync operations through SyncViewModel and check the BIM binding check
 * operation. The nested operation classes append to the static Runs list when they start, so a
 * test can read the order of execution, the number of attempts and where a run stopped. Configure
 * registers Queue and CancelledQueue as runnable types on top of TestAddIn's commands. Runs is
 * shared static state, so each test clears it before running, and the assembly attribute in
 * TestAddIn.cs turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.UI;
using RenreRio.Sync.Engine.Commands;
using RenreRio.Sync.Engine.Commands.BimIntegration.Operations.Args;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.UI;
using Autofac;
using Xunit;

namespace RenreRio.Tests
{
    public class SyncViewModelTests
    {
        public static readonly List<string> Runs = new List<string>();

        /// <summary>
        /// Step records its name each time it starts and throws WebException while failures remain;
        /// with repeat set, it is retried up to MaxAttemptsToRepeat attempts in all, which is 3.
        /// </summary>
        public class Step : BaseSyncOperation
        {
            private readonly string _name;
            private int _failures;

            public Step(string name, int failures = 0, bool repeat = false)
            {
                _name = name;
                _failures = failures;
                TryToRepeatOnError = repeat;
                MaxAttemptsToRepeat = 3;
                DisplayName = name;
            }

            protected override void Start()
            {
                Runs.Add(_name);
                // The count is decremented after it is checked: Step("flaky", 2) fails on attempts
                // 1 and 2 and passes on 3, while Step("failing", 5) fails on all three attempts.
                if (_failures-- > 0) throw new System.Net.WebException(_name + " broken");
            }
        }

        public class Queue : BaseSyncOperation
        {
            protected override void Start()
            {
                var parent = new Parent();
                // Parent's child is added while Parent runs, yet it runs before "flaky", which
                // shows that the children of an operation run before the operation's next sibling.
                SyncOperations.AddRange(new ISyncOperation[] { parent, new Step("flaky", 2, true), new Step("failing", 5, true), new Step("never") });
            }
        }

        public class CancelledQueue : BaseSyncOperation
        {
            public CancelledQueue()
            {
                DisplayName = "Cancelled queue";
            }

            protected override void Start()
            {
                SyncOperations.AddRange(new ISyncOperation[] { new Canceller(), new Step("never") });
            }
        }

        public class Canceller : BaseSyncOperation
        {
            protected override void Start()
            {
                Runs.Add("cancel");
                ((SyncViewModel)AutofacContainer.Resolve<IViewModel>()).Cancel();
            }
        }

        public class Parent : BaseSyncOperation
        {
            protected override void Start()
            {
                Runs.Add("parent");
                SyncOperations.Add(new Step("child"));
            }
        }

        private static SyncViewModel Configure()
        {
            TestAddIn.Start();
            var viewModel = new SyncViewModel();
            // Each operation type maps to itself so that Run accepts Queue and CancelledQueue.
            viewModel.Configure(TestAddIn.Commands, TestAddIn.Adapters, new Dictionary<Type, Type> { { typeof(Queue), typeof(Queue) }, { typeof(CancelledQueue), typeof(CancelledQueue) } });
            TestAddIn.Wait(viewModel.Loading);
            return viewModel;
        }

        [Fact]
        public void QueueRunsDepthFirstRepeatsAndStopsAtAFailure()
        {
            var viewModel = Configure();
            Runs.Clear();

            TestAddIn.Wait(viewModel.Run(typeof(Queue)));

            // "flaky" appears three times and then succeeds, "failing" uses up its three attempts
            // and ends the queue, and "never" is absent; each failed attempt adds one "failing
            // failed" message.
            Assert.Equal(new[] { "parent", "child", "flaky", "flaky", "flaky", "failing", "failing", "failing" }, Runs);
            Assert.Equal(3, viewModel.Messages.Count(x => x.Message == "failing failed"));
            Assert.False(viewModel.IsBusy);

            Runs.Clear();
            TestAddIn.Wait(viewModel.Run(typeof(CancelledQueue)));
            // After the cancel only "cancel" is recorded, and the view model reports the queue's
            // DisplayName followed by "cancelled".
            Assert.Equal(new[] { "cancel" }, Runs);
            Assert.Contains(viewModel.Messages, x => x.Message == "Cancelled queue cancelled");
        }

        [Fact]
        public void BindingsCheckFailsAndAsksToBeRepeatedUntilTheElementsAreBound()
        {
            TestAddIn.Start();
            var container = TestAddIn.SignedIn();
            var bimAdapter = RenreRio.Sync.Engine.ContainerConfigure.Container.Resolve<IRenreRioBimAdapter>();
            var args = new UpdateBimBindingsOperationArgs(2002, 1001, new[] { "7" }, BimElementIdType.ObjectId);
            // No binding exists yet, so the first check fails, is marked as repeatable, and
            // reports "0 of 1 is bound".
            var check = new CheckUpdateBimBindingsOperation(bimAdapter, null, args);

            check.Execute();
            Assert.Equal(SyncOperationState.Failed, check.State);
            Assert.True(check.TryToRepeatOnError);
            Assert.Contains("0 of 1 is bound", check.Messages.Single().DetailMessage);

            // Binding element "7" under the same ids as the args makes the next Execute complete.
            bimAdapter.UpdateBindings(2002, 1001, BimElementIdType.ObjectId, new[] { "7" });
            check.Execute();
            Assert.Equal(SyncOperationState.Completed, check.State);
            Assert.True(bimAdapter.IsElementsBindedInCurrentSession(2002, 1001, new List<string> { "7" }));
        }
    }
}
