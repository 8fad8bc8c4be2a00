/*
 * Fixture code stands in for Excel: it builds a workbook, starts the add-in on it, and configures
 * a SyncViewModel with the command and adapter types listed here. Start fills the sheet, Configure
 * builds the view model, and SignedIn adds a sign-in to TestServer on top of Configure. Wait
 * blocks while pumping the dispatcher so that work posted back to this thread can run. Answer
 * operates the object selection dialog from a background thread. Parallel test runs are disabled
 * because tests share static state such as ContainerConfigure.Container and
 * SyncViewModelTests.Runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Office.Interop.Excel;
using RenreRio.Plugin.Excel;
using RenreRio.Plugin.Excel.Adapters;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Engine.Branding;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.UI;
using Xunit;
using Application = Microsoft.Office.Interop.Excel.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenreRio.Tests
{
    /// <summary>Does Excel's part: a workbook, the add-in started on it, the sync window's view model as ExportPlugin configures it.</summary>
    public static class TestAddIn
    {
        public static readonly List<Type> Commands = new List<Type>
        {
            typeof(RenreRio.Sync.Engine.Commands.AttachLpProjectCommand),
            typeof(RenreRio.Sync.Engine.Commands.DetachFromLpProjectCommand),
            typeof(RenreRio.Sync.Engine.Commands.AttachLpBimObjectCommand),
            typeof(RenreRio.Sync.Engine.Commands.DetachFromLpBimObjectCommand),
            typeof(RenreRio.Sync.Engine.Commands.Tables.ExportToRenreRioFromTableCommand),
            typeof(RenreRio.Sync.Engine.Commands.Tables.UpdateBindingsFromTableCommand)
        };

        /// <summary>
        /// Maps each implementation type to the interface it serves; because this is a property,
        /// each read returns a new dictionary.
        /// </summary>
        public static Dictionary<Type, Type> Adapters => new Dictionary<Type, Type>
        {
            { typeof(ClientTableAdapter), typeof(IClientTableAdapter) },
            { typeof(ClientProjectAdapter), typeof(IClientProjectAdapter) },
            { typeof(ClientBimAdapter), typeof(IClientBimAdapter) },
            { typeof(ClientBuildingAdapter), typeof(IClientBuildingAdapter) },
            { typeof(SyreRix.Plugin.Excel.Adapters.ClientBimBuilder), typeof(RenreRio.Plugin.Sdk.Abstract.Builders.IClientBimBuilder) },
            { typeof(SyreRixBrand), typeof(IBrand) },
            { typeof(ExcelPluginApplication), typeof(IApplication) }
        };

        public static Workbook Start(params object[][] rows)
        {
            var workbook = new Workbook();
            var sheet = workbook.AddWorksheet("Sheet1");
            // rows[r][c] goes to Cells[r + 1, c + 1] because cells are 1-based; a null entry
            // leaves a null cell value.
            for (var r = 0; r < rows.Length; r++)
                for (var c = 0; c < rows[r].Length; c++)
                    sheet.Cells[r + 1, c + 1].Value = rows[r][c];

            // The add-in starts on an application whose active workbook and sheet are the ones
            // just filled.
            var addIn = new ThisAddIn(new Application { ActiveWorkbook = workbook, ActiveSheet = sheet });
            addIn.Startup();
            return workbook;
        }

        public static SyncViewModel Configure()
        {
            var viewModel = new SyncViewModel();
            // Null adds no operation types beyond Commands.
            viewModel.Configure(Commands, Adapters, null);
            Wait(viewModel.Loading);
            return viewModel;
        }

        public static SyncViewModel SignedIn()
        {
            var viewModel = Configure();
            viewModel.ServerUrl = TestServer.Url;
            viewModel.UserName = "admin";
            Wait(viewModel.SignIn("admin"));
            return viewModel;
        }

        /// <summary>Waits for a command, pumping this thread's dispatcher as the sync window does.</summary>
        public static void Wait(Task task)
        {
            var frame = new DispatcherFrame();
            var dispatcher = Dispatcher.CurrentDispatcher;
            // The one-minute delay bounds the wait; whichever finishes first posts a callback to
            // this dispatcher that ends the frame.
            Task.WhenAny(task, Task.Delay(TimeSpan.FromMinutes(1)))
                .ContinueWith(x => dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => frame.Continue = false)));
            // PushFrame runs this thread's message loop until the frame ends, and the assertion
            // then tells a timeout from a finished task, whether that task succeeded or faulted.
            Dispatcher.PushFrame(frame);
            Assert.True(task.IsCompleted, "The command did not finish in a minute");
        }

        /// <summary>Answers the object selection dialog the way a user does: a folder, an object, OK.</summary>
        public static Task<SelectCyraliaObjectForm> Answer(string folder, string objectName)
        {
            return Task.Run(() =>
            {
                // 1200 polls, 50 ms apart, give the dialog about a minute to appear.
                for (var i = 0; i < 1200; i++)
                {
                    // Only a form that is visible and has a handle can take Invoke.
                    var form = System.Windows.Forms.Application.OpenForms.OfType<SelectCyraliaObjectForm>().FirstOrDefault(x => x.Visible && x.IsHandleCreated);
                    try
                    {
                        // Invoke runs on the form's UI thread: it selects the folder in the tree,
                        // then the object in the list by its text, then clicks the accept button;
                        // if a node or item is not there yet, First throws
                        // InvalidOperationException, which the catch below treats as "try again".
                        form?.Invoke(new Action(() =>
                        {
                            var tree = form.Controls.OfType<TreeView>().Single();
                            tree.SelectedNode = Flatten(tree.Nodes).First(x => x.Text == folder);
                            var list = form.Controls.OfType<ListBox>().Single();
                            list.SelectedItem = list.Items.Cast<object>().First(x => x.ToString() == objectName);
                            form.AcceptButton.PerformClick();
                        }));
                        // With no form open nothing was done, so the loop sleeps and polls again.
                        if (form != null) return form;
                    }
                    catch (Exception e) when ((e.InnerException ?? e) is InvalidOperationException)
                    {
                        // the dialog has not loaded its folders yet
                    }
                    System.Threading.Thread.Sleep(50);
                }
                throw new TimeoutException("The selection dialog did not open");
            });
        }

        private static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
        {
            // Pre-order walk, listing each node before its descendants, so First finds the
            // shallowest match in tree order.
            return nodes.Cast<TreeNode>().SelectMany(x => new[] { x }.Concat(Flatten(x.Nodes)));
        }
    }
}
