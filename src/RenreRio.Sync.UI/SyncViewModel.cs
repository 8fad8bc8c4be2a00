/*
 * Holds the sync engine's Autofac container and runs commands resolved from it. Configure must be
 * called first: it builds the container, resolves the workplace and client project adapters, and
 * starts the client project loading command. Run executes a command on a background STA thread,
 * followed by its queued operations through Execute. Their messages go into a locked list, and
 * every change raises Changed, often from that thread. IsBusy reflects the current
 * CancellationTokenSource, which Cancel signals and the thread clears when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Autofac;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.UI;
using RenreRio.Sync.Engine;
using RenreRio.Sync.Engine.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.SyncProjects.WPF.ViewModel;

namespace RenreRio.Sync.UI
{
    /// <summary>
    /// The logic of the sync window: the engine's container, sign-in, the commands and their queues, messages and link settings
    /// </summary>
    public class SyncViewModel : IViewModel
    {
        /// <summary>
        /// Shared between the worker thread and the UI thread, and accessed only under
        /// lock(_messages).
        /// </summary>
        private readonly List<ISyncMessage> _messages = new List<ISyncMessage>();
        private IContainer _container;
        private IRenreRioWorkplaceAdapter _workplaceAdapter;
        private IClientProjectAdapter _clientProjectAdapter;
        private CancellationTokenSource _cancellation;

        /// <summary>
        /// The dispatcher of the thread that constructed the view model.
        /// </summary>
        public Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;

        public ICommandControlsConfig CommandControlsConfig { get; private set; }

        public string ServerUrl { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// Only valid once Configure has set _workplaceAdapter.
        /// </summary>
        public bool IsSignedIn => _workplaceAdapter.IsSignedIn;

        /// <summary>
        /// True from the start of Run until its worker thread finishes.
        /// </summary>
        public bool IsBusy => _cancellation != null;

        public IEnumerable<ISyncMessage> Messages
        {
            get
            {
                // Returns a snapshot copy, so callers can enumerate it while the worker thread
                // keeps adding messages.
                lock (_messages) return _messages.ToList();
            }
        }

        /// <summary>
        /// Completes with false, rather than faulting, when loading fails or is cancelled, because
        /// Run always sets a result.
        /// </summary>
        public Task Loading { get; private set; }

        public event EventHandler Changed;

        public IContainer Configure(List<Type> commands, Dictionary<Type, Type> implementationToInterface, Dictionary<Type, Type> types)
        {
            var configure = new ContainerConfigure();
            foreach (var clientAdapter in implementationToInterface)
            {
                configure.RegisterClientAdapter(clientAdapter.Key, clientAdapter.Value);
            }
            configure.RegisterTypes(types);
            // The view model registers itself so that parts resolved from the container can
            // receive it as IViewModel.
            configure.RegisterInstance<SyncViewModel, IViewModel>(this);
            _container = configure.Build();

            CommandControlsConfig = new CommandControlsConfig(commands);
            _workplaceAdapter = _container.Resolve<IRenreRioWorkplaceAdapter>();
            _clientProjectAdapter = _container.Resolve<IClientProjectAdapter>();
            // Starts loading immediately on its own thread. Configure returns before loading
            // finishes, with IsBusy already true.
            Loading = Run(typeof(LoadClientProjectCommand));
            // These values come from the adapter, and SyncControl copies them into its text boxes
            // right after Configure returns.
            ServerUrl = _workplaceAdapter.CurrentServerUrl;
            UserName = _workplaceAdapter.CurrentUserName;

            return _container;
        }

        public bool IsAvailable(Type command)
        {
            try
            {
                // Resolves the command only to read IsAvailable. Any exception while resolving or
                // reading counts as unavailable.
                return !IsBusy && ((ISyncOperation)_container.Resolve(command)).IsAvailable;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetDisplayName(Type command)
        {
            return ((ISyncOperation)_container.Resolve(command)).DisplayName;
        }

        public IEnumerable<LinkSettingsItemViewModel> GetLinkSettings()
        {
            var linkSettings = _clientProjectAdapter.CurrentProject?.LinkSettings;
            if (linkSettings == null) return Enumerable.Empty<LinkSettingsItemViewModel>();

            // Produces one item per key of the default metadata settings, each holding the value
            // the project's link settings give for that key.
            return new MetaDataSettings().GetDefaultValues().Keys.Select(x => new LinkSettingsItemViewModel(linkSettings.GetValue(x))).ToList();
        }

        public Task SignIn(string password)
        {
            try
            {
                // Open runs on the calling thread before Run. If it throws, the error becomes a
                // message, the task completes with false, and SignInCommand is not started.
                _workplaceAdapter.Open(ServerUrl, UserName, password);
            }
            catch (Exception e)
            {
                AddMessages(new[] { new SyncMessage("Sign in failed", e.Message, SyncMessageLevel.Error) });
                return Task.FromResult(false);
            }

            return Run(typeof(SignInCommand));
        }

        public Task SignOut()
        {
            return Run(typeof(SignOutCommand));
        }

        /// <summary>
        /// Runs the command and then, depth first and in order, the operations it queued; stops at a failure or a cancellation
        /// </summary>
        public Task Run(Type command)
        {
            // Carries Execute's result: true only when the command and every queued operation
            // completed.
            var completion = new TaskCompletionSource<bool>();
            var cancellation = new CancellationTokenSource();
            // Set before Changed is raised, so handlers already see IsBusy as true.
            _cancellation = cancellation;
            Changed?.Invoke(this, EventArgs.Empty);

            var thread = new Thread(() =>
            {
                var result = false;
                try
                {
                    // Resolving happens on the worker thread, so command construction runs there
                    // too. Any exception becomes an error message named after the command type.
                    result = Execute((ISyncOperation)_container.Resolve(command), cancellation.Token);
                }
                catch (Exception e)
                {
                    AddMessages(new[] { new SyncMessage(command.Name + " failed", e.Message, SyncMessageLevel.Error) });
                }

                // Cleared before Changed is raised, so the refresh it triggers sees IsBusy as
                // false.
                _cancellation = null;
                Changed?.Invoke(this, EventArgs.Empty);
                completion.SetResult(result);
            }) { IsBackground = true };
            // An STA thread lets operations open dialogs that require it, such as the
            // SaveFileDialog in ExportComparisonResults.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            return completion.Task;
        }

        public void Cancel()
        {
            // Only requests cancellation. The running operation is not interrupted; Execute
            // notices the request before starting its next queued child.
            _cancellation?.Cancel();
        }

        private bool Execute(ISyncOperation operation, CancellationToken cancellation)
        {
            // Runs the operation at least once, and repeats it only while it fails, allows repeats
            // and has attempts left. For example, with MaxAttemptsToRepeat at 3 and every attempt
            // failing, attempts 1, 2 and 3 run, then attempt >= 3 ends the loop. A value of 1 or
            // less allows a single attempt. Messages are collected after every attempt.
            for (var attempt = 1; ; attempt++)
            {
                operation.Execute();
                AddMessages(operation.Messages);
                if (operation.State != SyncOperationState.Failed || !operation.TryToRepeatOnError || attempt >= operation.MaxAttemptsToRepeat) break;
            }

            // Any state other than Completed ends the whole run, and that operation's queued
            // children are skipped.
            if (operation.State != SyncOperationState.Completed) return false;

            // Iterates over a copy of the queue. The recursion runs each child's own queue right
            // after that child, so the order is depth first.
            foreach (var child in operation.SyncOperations.ToList())
            {
                // Cancellation is checked only between children, and the warning names the parent
                // whose queue was cut short.
                if (cancellation.IsCancellationRequested)
                {
                    AddMessages(new[] { new SyncMessage(operation.DisplayName + " cancelled", string.Empty, SyncMessageLevel.Warning) });
                    return false;
                }

                if (!Execute(child, cancellation)) return false;
            }

            return true;
        }

        private void AddMessages(IEnumerable<ISyncMessage> messages)
        {
            // Changed is raised outside the lock, on the thread that added the messages.
            lock (_messages) _messages.AddRange(messages);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
