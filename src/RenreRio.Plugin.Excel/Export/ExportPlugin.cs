/*
 * Opens a modal WPF window that hosts a synchronization control set up for Excel. Run asks
 * GetSyncControl to build the control, which it configures with a list of command types and a map
 * from concrete Excel-side classes to the interfaces they fill. If configuration throws, the error
 * text is shown and no window opens. Otherwise the control fills an 800 by 450 window with an icon
 * loaded from an assembly resource.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using RenreRio.Plugin.Excel.Adapters;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Sync.Engine.Branding;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.UI;

namespace RenreRio.Plugin.Excel.Export
{
    public class ExportPlugin
    {
        public void Run()
        {
            // A null result means configuration already failed and the user has seen the error, so
            // no empty window is opened.
            SyncControl syncControl = GetSyncControl();
            if (syncControl == null)
                return;
            Window window = new Window()
            {
                Content = syncControl,
                Height = 450.0,
                Width = 800.0,
                Icon = GetWindowIcon()
            };
            // ShowDialog blocks the caller until the user closes the window.
            window.ShowDialog();
        }

        private SyncControl GetSyncControl()
        {
            try
            {
                // Command types passed to Configure as its first argument; these are types, not
                // instances.
                var request = new List<Type>()
                {
                    typeof (RenreRio.Sync.Engine.Commands.AttachLpProjectCommand),
                    typeof (RenreRio.Sync.Engine.Commands.DetachFromLpProjectCommand),
                    typeof (RenreRio.Sync.Engine.Commands.AttachLpBimObjectCommand),
                    typeof (RenreRio.Sync.Engine.Commands.DetachFromLpBimObjectCommand),
                    typeof (RenreRio.Sync.Engine.Commands.Tables.ExportToRenreRioFromTableCommand),
                    typeof (RenreRio.Sync.Engine.Commands.Tables.UpdateBindingsFromTableCommand)
                };
                var syncControl = new SyncControl();
                // Keys are concrete classes and values are the interfaces they implement. A
                // repeated key would make the dictionary initializer throw, which the catch below
                // would then report.
                var resolverMappings = new Dictionary<Type, Type>()
                {
                    {
                        typeof (ClientTableAdapter),
                        typeof (IClientTableAdapter)
                    },
                    {
                        typeof (ClientProjectAdapter),
                        typeof (IClientProjectAdapter)
                    },
                    {
                        typeof (ClientBimAdapter),
                        typeof (IClientBimAdapter)
                    },
                    {
                        typeof (ClientBuildingAdapter),
                        typeof (IClientBuildingAdapter)
                    },
                    {
                        typeof (SyreRix.Plugin.Excel.Adapters.ClientBimBuilder),
                        typeof (RenreRio.Plugin.Sdk.Abstract.Builders.IClientBimBuilder)
                    },
                    {
                        typeof (SyreRixBrand),
                        typeof (IBrand)
                    },
                    {
                        typeof (ExcelPluginApplication),
                        typeof (IApplication)
                    }
                };
                syncControl.Configure(request, resolverMappings, null);
                return syncControl;
            }
            catch (Exception ex)
            {
                // Any exception from building or configuring the control ends here and is reported
                // only by its message text.
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        private BitmapFrame GetWindowIcon()
        {
            Uri uri = new Uri("pack://application:,,,/RenreRio.Plugin.Excel;component/Resources/renrerio_logo_16.ico");
            return BitmapFrame.Create(uri);
        }
    }
}
