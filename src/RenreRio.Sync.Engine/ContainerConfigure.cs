/*
 * Collects Autofac registrations for the sync engine's adapters, builders, SDK services, commands,
 * operations, queue builders and compare UI, and publishes the built container through a static
 * property. The constructor registers all defaults at once, so the public Register methods can
 * only add services or override ones already registered, because Autofac resolves the last
 * registration when a single instance of a service is requested. Callers add their client-specific
 * registrations and then call Build, which stores the container in Container for code that holds
 * no instance of this class.
 */
using System;
using System.Collections.Generic;
using Autofac;
using RenreRio.Plugin.Sdk.Compare.Wpf.ViewModels;
using RenreRio.Plugin.Sdk.Compare.Wpf.Views;
using RenreRio.Plugin.Sdk.Wpf.Common;
using RenreRio.Plugin.Sdk.Wpf.Common.Tables;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Export;
using RenreRio.Plugin.Sdk.Abstract.CyraliaObject;
using RenreRio.Plugin.Sdk.Abstract.Loggers;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Adapters.Folders;
using RenreRio.Sync.Adapters.Template;
using RenreRio.Sync.Engine.Builders;
using RenreRio.Sync.Engine.Commands;
using RenreRio.Sync.Engine.Commands.BimIntegration.Operations;
using RenreRio.Sync.Engine.Commands.ClientProjectCommands;
using RenreRio.Sync.Engine.Commands.Tables;
using RenreRio.Sync.Engine.Commands.Tables.Operations;
using RenreRio.Sync.Engine.Tables;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using IRowsManagerBuilder = RenreRio.Plugin.Sdk.Abstract.Tables.IRowsManagerBuilder;

namespace RenreRio.Sync.Engine
{
    public class ContainerConfigure
    {
        /// <summary>
        /// Shared by every instance and replaced on each Build, so it is null until the first Build
        /// and afterwards points at the most recent container.
        /// </summary>
        public static IContainer Container { get; private set; }
        /// <summary>
        /// Every Register method writes into this one builder until Build is called.
        /// </summary>
        private readonly ContainerBuilder _builder;

        public ContainerConfigure()
        {
            _builder = new ContainerBuilder();
            // Defaults go in first so that later registrations of the same service through the
            // public methods take precedence when a single instance is resolved.
            Configure();
        }

        private void Configure()
        {
            #region Adapters

            // SingleInstance makes each of these adapters one object per container, shared by
            // every command and operation that depends on it, so any state it holds is seen by all
            // of them.
            _builder.RegisterType<LpProjectAdapter>().As<IRenreRioProjectAdapter>().SingleInstance();
            _builder.RegisterType<RenreRioWorkplaceAdapter>().As<IRenreRioWorkplaceAdapter>().SingleInstance();
            _builder.RegisterType<RenreRioFolderAdapter>().As<IRenreRioFolderAdapter>().SingleInstance();
            _builder.RegisterType<RenreRioBimAdapter>().As<IRenreRioBimAdapter>().SingleInstance();
            // With no lifetime call, Autofac creates a new instance on each resolve, so each
            // consumer gets its own factory, builder or editor.
            _builder.RegisterType<SyncOperationFactory>().As<ISyncOperationFactory>();
            _builder.RegisterType<LpBuildingAdapter>().As<IRenreRioBuildingAdapter>().SingleInstance();
            _builder.RegisterType<LpBuildingBuilder>().As<ILpBuildingBuilder>();
            _builder.RegisterType<LpObjectBuilder>().As<ILpObjectBuilder>().SingleInstance();
            _builder.RegisterType<LpBimBuilder>().As<ILpBimBuilder>();
            // ObjectsComparer keeps its latest ComparisonResults as a property, and as a singleton
            // that list is shared by everyone who resolves IObjectsComparer.
            _builder.RegisterType<ObjectsComparer>().As<IObjectsComparer>().SingleInstance();
            _builder.RegisterType<LpObjectsEditor>().As<ILpObjectsEditor>();

            _builder.RegisterType<ExportProgressLogger>().As<IExportProgressLogger>();

            #endregion

            #region SDK

            _builder.RegisterType<CyraliaObjectTemplateBuilder>().As<ICyraliaObjectTemplateBuilder>();
            _builder.RegisterType<CyraliaObjectCreator>().As<ICyraliaObjectCreator>();
            _builder.RegisterType<ExportToRenreRioFromTableQueueBuilder>().As<IExportToRenreRioFromTableQueueBuilder>();
            _builder.RegisterType<RenreRioObjectFromTableCreator>().As<IRenreRioObjectFromTableCreator>();
            _builder.RegisterType<LinksCollector>().As<ILinksCollector>();
            // One OperationsConfig per container, shared by all consumers.
            _builder.RegisterType<OperationsConfig>().As<IOperationsConfig>().SingleInstance();
            _builder.RegisterType<RowsManagerBuilder>().As<IRowsManagerBuilder>();
            _builder.RegisterType<LinkHandler>().As<ILinkHandler>();

            #endregion

            _builder.RegisterType<ExportComparisonResults>().As<IExportComparisonResults>();
            // Commands and operations are registered only under their concrete class, so they are
            // resolved by class and each resolve yields a fresh instance.
            _builder.RegisterType<CompareProjectsCommand>();
            _builder.RegisterType<CopyWorkplaceLinkCommand>();
            _builder.RegisterType<CreateNewProjectCommand>();
            _builder.RegisterType<CreateTasksInLpProjectCommand>();
            _builder.RegisterType<AttachLpProjectCommand>();
            _builder.RegisterType<LoadLpProjectBySelectCommand>();
            _builder.RegisterType<DetachFromLpProjectCommand>();
            _builder.RegisterType<PasteWorkplaceLinkCommand>();
            _builder.RegisterType<SignInCommand>();
            _builder.RegisterType<SignOutCommand>();
            // InstancePerDependency spells out the per-resolve lifetime that the other concrete
            // registrations get by default.
            _builder.RegisterType<ClientProjectToJsonCommand>().InstancePerDependency();
            _builder.RegisterType<UploadFileCommand>();

            _builder.RegisterType<BuildLpBimOperation>();
            _builder.RegisterType<BuildClientBimOperation>();
            _builder.RegisterType<CreateBimCommand>();
            _builder.RegisterType<CreateBimObjectOperation>();
            _builder.RegisterType<CreateBimVersionObjectOperation>();
            _builder.RegisterType<CreateBimObjectWithLinkedFilesCommand>();
            _builder.RegisterType<AttachLpBimObjectCommand>();
            _builder.RegisterType<CreateBimVersionObjectCommand>();
            _builder.RegisterType<UpdateBindingsFromTableCommand>();
            _builder.RegisterType<UpdateBimBindingsOperation>();
            _builder.RegisterType<CheckUpdateBimBindingsOperation>();

            _builder.RegisterType<BuildUpdateBindingsQueueFromTableCommand>();
            _builder.RegisterType<UpdateBimElementsLinksToCyraliaTasksCommand>();
            _builder.RegisterType<UnbindLpObjectFromBimOperation>();
            _builder.RegisterType<CreateBimElementsOperation>();
            _builder.RegisterType<CreateBimElementNodesQueueOperation>();
            _builder.RegisterType<DetachFromLpBimObjectCommand>();
            _builder.RegisterType<ExportToRenreRioFromTableCommand>();
            _builder.RegisterType<CreateQueueFromTableCommand>();
            _builder.RegisterType<UpdateFromTableOperation>();
            _builder.RegisterType<BuildEditLpObjectsQueueFromTableCommand>();


            _builder.RegisterType<ExportRoomsCommand>();
            _builder.RegisterType<ExportEquipmentCommand>();
            _builder.RegisterType<SetSpecializationRecordIdsOperation>();
            _builder.RegisterType<SetManufacturerRecordIdsOperation>();
            _builder.RegisterType<LoadLpEquipmentSpecializationsOperation>();
            _builder.RegisterType<LoadLpEquipmentManufacturersOperation>();
            _builder.RegisterType<CreateEquipmentInstancesCommand>();
            _builder.RegisterType<LoadLpEquipmentTypesOperation>();
            _builder.RegisterType<LoadLpEquipmentInstancesInRoomsOperation>();
            _builder.RegisterType<LoadLpEquipmentInstancesOutsideOperation>();
            _builder.RegisterType<CreateEquipmentTypesCommand>();
            _builder.RegisterType<LoadBuildingOperation>();
            _builder.RegisterType<CreateLevelsCommand>();
            _builder.RegisterType<CreateRoomGroupsCommand>();
            _builder.RegisterType<CreateRoomsOperation>();
            _builder.RegisterType<LoadLpRoomGroupsOperation>();
            _builder.RegisterType<LoadLpBuildingRoomsOperation>();
            _builder.RegisterType<LoadLpBuildingLevelsOperation>();
            _builder.RegisterType<LoadLpBuildingModelsOperation>();
            _builder.RegisterType<AttachLpBuildingObjectCommand>();
            _builder.RegisterType<DetachFromLpBuildingObjectCommand>();
            _builder.RegisterType<CompareBuildingsCommand>();
            _builder.RegisterType<CompareBuildingsOperation>();
            _builder.RegisterType<UserCompareBuildingsOperation>();
            _builder.RegisterType<UserSyncCompareBuildingsOperation>();
            _builder.RegisterType<BuildUpdateEquipmentInstancesQueueOperation>();
            _builder.RegisterType<BuildUpdateRoomsQueueOperation>();

            // Queue builders are exposed only through the listed interfaces, not under their
            // concrete class.
            _builder.RegisterType<CreateLpEquipmentObjectsOperationQueueBuilder>()
                .As<ICreateLpEquipmentObjectsOperationQueueBuilder>();
            _builder.RegisterType<CreateLpRoomObjectsOperationQueueBuilder>()
                .As<ICreateLpRoomObjectsOperationQueueBuilder>();
            _builder.RegisterType<LoadLpBuildingObjectOperationQueueBuilder>()
                .As<ILoadBuildingObjectOperationQueueBuilder>();
            _builder.RegisterType<LoadLpEquipmentObjectsOperationQueueBuilder>()
                .As<ILoadLpEquipmentObjectsQueueBuilder>();
            _builder.RegisterType<LoadLpRoomsOperationQueueBuilder>()
                .As<ILoadLpRoomObjectsQueueBuilder>();
            // Both sync queue builders are also exposed as SyncOperationQueueBuilder, so resolving
            // that base type alone yields the rooms builder registered last, while
            // IEnumerable<SyncOperationQueueBuilder> yields both.
            _builder.RegisterType<SyncEquipmentOperationQueueBuilder>()
                .As<SyncOperationQueueBuilder, ISyncEquipmentOperationQueueBuilder>();
            _builder.RegisterType<SyncRoomsOperationQueueBuilder>()
                .As<SyncOperationQueueBuilder, ISyncRoomsOperationQueueBuilder>();

            _builder.RegisterType<LoadClientProjectCommand>();
            _builder.RegisterType<GetModelOriginFormatCommand>();


            #region UI

            // The view model is one per container while each CompareDialog resolve builds a new
            // dialog, so every dialog receives the same view model and its state.
            _builder.RegisterType<CompareViewModel>().As<ICompareViewModel>().SingleInstance();
            _builder.RegisterType<CompareDialog>().As<ICompareDialog>();

            // Same pattern: a new duplicated-links window on each resolve, all sharing one view
            // model.
            _builder.RegisterType<DuplicatedLinksWindow>().As<IDuplicatedLinksControl>();
            _builder.RegisterType<DuplicatedLinksViewModel>().As<IDuplicatedLinksViewModel>().SingleInstance();

            #endregion
        }

        /// <summary>
        /// Registers the client adapter as a singleton; if Configure already registered that
        /// interface, this adapter replaces the default when the interface is resolved.
        /// </summary>
        public void RegisterClientAdapter(Type typeOfClientAdapter, Type interfaceOfClientAdapter)
        {
            _builder.RegisterType(typeOfClientAdapter).As(interfaceOfClientAdapter).SingleInstance();
        }

        /// <summary>
        /// Like RegisterClientAdapter but with the default per-resolve lifetime.
        /// </summary>
        public void RegisterType(Type type, Type interfaceOfType)
        {
            _builder.RegisterType(type).As(interfaceOfType);
        }

        /// <summary>
        /// Each key is an implementation and its value the service it is exposed as; a null
        /// dictionary registers nothing, and because keys are unique one implementation gets only
        /// one service per call.
        /// </summary>
        public void RegisterTypes(IDictionary<Type, Type> types)
        {
            if (types == null)
                return;

            foreach (var type in types)
            {
                _builder.RegisterType(type.Key).As(type.Value);
            }
        }

        /// <summary>
        /// The constraint lets the compiler check that T implements TT; singleInstance chooses
        /// between one shared object per container and a new one per resolve.
        /// </summary>
        public void RegisterType<T, TT>(bool singleInstance = false) where T : TT
        {
            if (singleInstance)
            {
                _builder.RegisterType<T>().As<TT>().SingleInstance();
                // Returning here keeps the per-resolve registration below from also being added.
                return;
            }

            _builder.RegisterType<T>().As<TT>();
        }


        /// <summary>
        /// Every resolve of TT returns this same object.
        /// </summary>
        public void RegisterInstance<T, TT>(T instance) where T : class, TT
        {
            _builder.RegisterInstance(instance).As<TT>();
        }

        /// <summary>
        /// Turns the registrations made so far into a container and also stores it in the static
        /// Container property.
        /// </summary>
        public IContainer Build()
        {
            Container = _builder.Build();
            return Container;
        }
    }
}
