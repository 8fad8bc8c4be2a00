/*
 * Tests that drive the Excel add-in from startup through its ribbon, the sync view model, sign-in
 * and sign-out, and attaching and detaching a project. Outcomes are checked through view-model
 * state and the workbook's custom document properties. Most tests call TestAddIn.Start first and
 * then Configure or SignedIn to get a view model. TestAddIn.Wait blocks on the tasks returned by
 * SignIn, SignOut and Run. The ribbon test instead builds ThisAddIn directly and reaches the
 * ribbon through reflection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using RenreRio.Plugin.Excel;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Engine.Commands;
using RenreRio.Sync.Engine.Commands.Tables;
using Xunit;

namespace RenreRio.Tests
{
    /// <summary>Jobs 1 to 5: the add-in starts, opens the sync window's logic, signs in, attaches and detaches a project.</summary>
    public class AddInJobTests
    {
        /// <summary>
        /// Casts the workbook's CustomDocumentProperties to the typed collection so tests can index
        /// it by name, such as "ProjectId".
        /// </summary>
        public static CustomDocumentProperties Properties(Workbook workbook)
        {
            return (CustomDocumentProperties)workbook.CustomDocumentProperties;
        }

        private static Bitmap GetImage(object ribbon, string controlId)
        {
            // The ribbon is only known as object, so GetImage is called by reflection with a
            // RibbonControl carrying the id. A null result passes through the Bitmap cast as null.
            return (Bitmap)ribbon.GetType().GetMethod("GetImage").Invoke(ribbon, new object[] { new RibbonControl { Id = controlId } });
        }

        [Fact]
        public void ExcelStartsTheAddInWithItsRibbonAndImage()
        {
            var addIn = new ThisAddIn(new Microsoft.Office.Interop.Excel.Application());
            addIn.Startup();
            // The ribbon object comes from CreateRibbonExtensibilityObject, called by reflection
            // after Startup.
            var ribbon = typeof(ThisAddIn).GetMethod("CreateRibbonExtensibilityObject").Invoke(addIn, null);

            var xml = (string)ribbon.GetType().GetMethod("GetCustomUI").Invoke(ribbon, new object[] { "Microsoft.Excel.Workbook" });
            Assert.Contains("id=\"ExportButton\"", xml);
            Assert.Contains("onAction=\"ExportToRenreRio\"", xml);
            // The bitmap is disposed after its width is checked against 32.
            using (var image = GetImage(ribbon, "ExportButton"))
                Assert.Equal(32, image.Width);
            // An unknown control id yields no image.
            Assert.Null(GetImage(ribbon, "Other"));
        }

        [Fact]
        public void SyncWindowShowsTheCommandsUnavailableBeforeSignIn()
        {
            TestAddIn.Start();
            var viewModel = TestAddIn.Configure();

            // Every registered command has visible controls, but ExportRoomsCommand is hidden.
            Assert.All(TestAddIn.Commands, x => Assert.True(viewModel.CommandControlsConfig.IsVisible(x)));
            Assert.False(viewModel.CommandControlsConfig.IsVisible(typeof(ExportRoomsCommand)));
            // Before sign-in, every command except ExportToRenreRioFromTableCommand is
            // unavailable.
            Assert.All(TestAddIn.Commands.Where(x => x != typeof(ExportToRenreRioFromTableCommand)), x => Assert.False(viewModel.IsAvailable(x)));
            Assert.Equal(string.Empty, viewModel.GetLinkSettings().Single(x => x.Name == "ProjectName").Value);
        }

        [Fact]
        public void SignInAndOut()
        {
            TestAddIn.Start();
            var viewModel = TestAddIn.Configure();
            viewModel.ServerUrl = TestServer.Url;
            viewModel.UserName = "admin";

            // A wrong password leaves the view model signed out and logs an Error message whose
            // detail names the cause.
            TestAddIn.Wait(viewModel.SignIn("wrong"));
            Assert.False(viewModel.IsSignedIn);
            Assert.False(viewModel.IsAvailable(typeof(AttachLpProjectCommand)));
            Assert.Contains(viewModel.Messages, x => x.Level == SyncMessageLevel.Error && x.DetailMessage.Contains("Wrong user name or password"));

            // The same view model can sign in after a failed attempt.
            TestAddIn.Wait(viewModel.SignIn("admin"));
            Assert.True(viewModel.IsSignedIn);
            Assert.True(viewModel.IsAvailable(typeof(AttachLpProjectCommand)));
            Assert.True(viewModel.IsAvailable(typeof(AttachLpBimObjectCommand)));

            TestAddIn.Wait(viewModel.SignOut());
            Assert.False(viewModel.IsSignedIn);
            Assert.False(viewModel.IsAvailable(typeof(AttachLpProjectCommand)));
        }

        [Fact]
        public void AttachAndDetachAProject()
        {
            var workbook = TestAddIn.Start();
            var viewModel = TestAddIn.SignedIn();

            var answer = TestAddIn.Answer("Active", "Riverside tower");
            TestAddIn.Wait(viewModel.Run(typeof(AttachLpProjectCommand)));
            // The object in answer.Result must be disposed once the attach command finishes.
            Assert.True(answer.Result.IsDisposed);
            Assert.Equal("1001", Properties(workbook)["ProjectId"]);
            Assert.Equal("Riverside tower", Properties(workbook)["ProjectName"]);
            Assert.Equal("Riverside tower", viewModel.GetLinkSettings().Single(x => x.Name == "ProjectName").Value);
            Assert.True(viewModel.IsAvailable(typeof(DetachFromLpProjectCommand)));
            // A freshly configured view model reads ProjectId back from the workbook, so the link
            // outlives the view model that made it.
            Assert.Equal("1001", TestAddIn.Configure().GetLinkSettings().Single(x => x.Name == "ProjectId").Value);

            TestAddIn.Wait(viewModel.Run(typeof(DetachFromLpProjectCommand)));
            // Detaching keeps both properties but resets ProjectId to "-1" and ProjectName to an
            // empty string.
            Assert.Equal("-1", Properties(workbook)["ProjectId"]);
            Assert.Equal(string.Empty, Properties(workbook)["ProjectName"]);
            Assert.False(viewModel.IsAvailable(typeof(DetachFromLpProjectCommand)));
        }
    }
}
