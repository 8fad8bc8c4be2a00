/*
 * Builds a dependency container from supplied client adapter and type mappings, signs in, and
 * settles the project's BIM reference so that BIM states can be queried. Configure must run first.
 * It fills the factory and adapter fields and runs the sign-in command. It then fixes _bimRef,
 * which GetBimStates and GetBimObjectsWithState both pass to the BIM adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Engine;
using RenreRio.Sync.Engine.Commands;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Model
{
    public class BimStatesExtractor
    {
        private IRenreRioBimAdapter _renreRioBimAdapter;
        private IClientProjectAdapter _clientProjectAdapter;
        private ISyncOperationFactory _syncOperationFactory;
        private Project _currentProject;

        private long? _bimRef;

        public IContainer Configure(Dictionary<System.Type, System.Type> clientAdapters, Dictionary<System.Type, System.Type> clientTypes = null)
        {
            var configure = new ContainerConfigure();
            foreach (var clientAdapter in clientAdapters)
            {
                configure.RegisterClientAdapter(clientAdapter.Key, clientAdapter.Value);
            }
            configure.RegisterTypes(clientTypes);
            var container = configure.Build();
            using (container.BeginLifetimeScope())
            {
                _syncOperationFactory = container.Resolve<ISyncOperationFactory>();
                _clientProjectAdapter = container.Resolve<IClientProjectAdapter>();
                _renreRioBimAdapter = container.Resolve<IRenreRioBimAdapter>();
                _currentProject = _clientProjectAdapter.CurrentProject;
            }

            // Sign-in runs before the BIM reference lookup; if sign-in fails it throws, and no
            // container is returned.
            SignIn();
            GetBimRef();

            return container;
        }

        private void SignIn()
        {
            var signInCmd = _syncOperationFactory.GetOperation<SignInCommand>();
            signInCmd.Execute();
            // Any final state other than Completed throws, using the detail text of the last
            // message.
            if (signInCmd.State != SyncOperationState.Completed)
                throw new Exception(signInCmd.Messages.Last().DetailMessage);
        }

        private void GetBimRef()
        {
            // Reloads the project so the link settings read below are current rather than the ones
            // captured during resolution.
            _clientProjectAdapter.LoadProject();
            _currentProject = _clientProjectAdapter.CurrentProject;
            _bimRef = _currentProject.LinkSettings.BimRef;
            // A null BimRef makes this comparison false. Only stored values below 1, such as 0,
            // lead to selecting a BIM object, which is then saved to the project's link settings.
            if (_bimRef < 1)
            {
                _bimRef = _renreRioBimAdapter.SelectBimObject();
                _currentProject.LinkSettings.SetBimReference(_bimRef);
                _currentProject.LinkSettings.Save();
            }
        }

        public IEnumerable<IBimState> GetBimStates()
        {
            // If _bimRef is null, for example because Configure was never called, 0 is passed
            // instead.
            return _renreRioBimAdapter.GetBimStatesList(_bimRef ?? default(long));
        }

        public IEnumerable<IBimStateItem> GetBimObjectsWithState()
        {
            return _renreRioBimAdapter.GetElementsState(_bimRef ?? default(long));
        }
    }
}
