/*
 * Base for sync commands. Execute resets the messages and the child operation list, refuses to run
 * when IsAvailable is false, then calls the overridable Start and maps its outcome onto State and
 * Messages. A subclass either does its work in Start or adds child operations to SyncOperations,
 * which Execute recreates on each run. The constructor resolves the application from the shared
 * Autofac container, so that container must be configured before any command is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.Extensions;
using RenreRio.Sync.Model.Tables;

namespace RenreRio.Sync.Engine.Commands
{
    public class BaseSyncOperation : ISyncOperation
    {
        protected readonly LpMetadata.LpMetadataAttributesKnownIds _knownIds;
        protected readonly LpMetadata _lpMetadata;
        protected bool _tryToRepeatOnError;
        protected IContainer AutofacContainer;
        protected readonly IApplication _application;
        protected string _detailMessage;

        [Obsolete]
        public string Name { get; protected set; }

        public string DisplayName { get; protected set; }
        public List<ISyncOperation> SyncOperations { get; protected set; }
        /// <summary>
        /// True only when Start queued more than one child operation. Before the first Execute the
        /// list is null, and the lifted comparison gives false.
        /// </summary>
        public bool IsCancelable => SyncOperations?.Count() > 1;
        public SyncOperationState State { get; protected set; }
        public List<ISyncMessage> Messages { get; protected set; }

        public bool TryToRepeatOnError
        {
            // Repeating is reported only while the flag is set and Start queued no child
            // operations.
            get => _tryToRepeatOnError && !SyncOperations.Any();
            set => _tryToRepeatOnError = value;
        }

        public virtual bool IsAvailable { get; } = true;

        public int MaxAttemptsToRepeat { get; protected set; } = 10;

        public BaseSyncOperation()
        {
            AutofacContainer = ContainerConfigure.Container;
            _application = AutofacContainer.Resolve<IApplication>();
            _lpMetadata = new LpMetadata();
            _knownIds = _lpMetadata.AttributesKnownIds;
        }

        public void Execute()
        {
            Messages = new List<ISyncMessage>();
            _detailMessage = string.Empty;
            if (!IsAvailable)
                throw new Exception("Command is not available");
            State = SyncOperationState.InProgress;
            SyncOperations = new List<ISyncOperation>();
            try
            {
                Start();
                // Start may set Failed itself without throwing. That state is kept and still
                // receives a summary message below.
                if (State != SyncOperationState.Failed)
                    State = SyncOperationState.Completed;
                // The default "completed" or "failed" summary is added only when Start produced no
                // message of its own.
                if (!Messages.Any())
                {
                    var outcome = State == SyncOperationState.Failed ? "failed" : "completed";
                    Messages.Add(new SyncMessage($"{DisplayName} {outcome}", _detailMessage, SyncMessageLevel.Info));
                }
            }
            catch (OperationCanceledException)
            {
                State = SyncOperationState.Cancelled;
                Messages.Add(new SyncMessage($"{DisplayName} cancelled", "", SyncMessageLevel.Info));
            }
            catch (Exception ex)
            {
                // Only a WebException leaves the repeat flag as it was; any other exception clears
                // it.
                if (!(ex is System.Net.WebException))
                    TryToRepeatOnError = false;
                State = SyncOperationState.Failed;
                _detailMessage += Environment.NewLine + ex.GetInnerExceptions();
                Messages.Add(new SyncMessage($"{DisplayName} failed", _detailMessage, SyncMessageLevel.Error));
            }
        }

        /// <summary>
        /// The default throws, so a concrete command that does not override Start always ends in
        /// the Failed state through Execute.
        /// </summary>
        protected virtual void Start()
        {
            throw new NotSupportedException();
        }
    }
}
