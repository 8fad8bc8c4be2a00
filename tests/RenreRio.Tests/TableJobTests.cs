/*
 * End-to-end tests run table commands through a signed-in SyncViewModel, on a workbook built by
 * TestAddIn and against TestServer. Sheet supplies display headers in row 1, the attribute keys
 * the export reads in row 2, and objects from row 3 on, with Structure numbers such as 1.1 placing
 * elements under section 1. The export writes each created object's server id into the third
 * column, which Id reads back so that a test can fetch that object from the server. Each test
 * starts a new workbook and signs in again.
 */
using System.Linq;
using Autofac;
using Microsoft.Office.Interop.Excel;
using RenreRio.Sync.Adapters.Dto.Bim;
using RenreRio.Sync.Engine.Commands;
using RenreRio.Sync.Engine.Commands.Tables;
using RenreRio.Sync.UI;
using Xunit;

namespace RenreRio.Tests
{
    /// <summary>Jobs 6 to 9: attach and detach a BIM object, export the table, update BIM bindings.</summary>
    public class TableJobTests
    {
        public static readonly object[][] Sheet =
        {
            new object[] { "Structure", "Type", "Id", "Name", "Code", "Volume", "Start", "BIM element", "Approved" },
            new object[] { "RenreRioBS", "typeName", "id", "name", "syncsectioncode", "syncvolume", "syncstart", "linkedBimElementsRevitUniqueId", "syncapproved" },
            new object[] { "1", "Construction/Section", null, "Section A", "S-A" },
            new object[] { "1.1", "Construction/Element", null, "Wall 1", null, "12.5", "2026-03-01", "101", "true" },
            new object[] { "1.2", "Construction/Element", null, "Slab 1", null, "30", "2026-03-15", "102,103" },
            new object[] { "2", "Construction/Section", null, "Section B", "S-B" }
        };

        /// <summary>
        /// Worksheet cells are 1-based, so column 3 is the "id" column and row 3 holds the first
        /// object.
        /// </summary>
        private static Range Id(Workbook workbook, int row) => workbook.Worksheets[0].Cells[row, 3];

        /// <summary>
        /// The answering task must be started before Run, because the command shows the object
        /// selection dialog while its run is pending; answer.Wait rethrows the task's error if the
        /// dialog never appeared.
        /// </summary>
        private static void AttachBim(SyncViewModel viewModel, string bimName)
        {
            var answer = TestAddIn.Answer("Models", bimName);
            TestAddIn.Wait(viewModel.Run(typeof(AttachLpBimObjectCommand)));
            answer.Wait();
        }

        [Fact]
        public void AttachAndDetachABimObject()
        {
            var workbook = TestAddIn.Start();
            var viewModel = TestAddIn.SignedIn();
            // Bindings cannot be updated until a BIM object is attached, since the table's
            // elements have no model to bind to.
            Assert.False(viewModel.IsAvailable(typeof(UpdateBindingsFromTableCommand)));

            AttachBim(viewModel, "School model");
            // Attaching stores the chosen object's id and name in the workbook properties;
            // detaching sets them back to -1 and the empty string and makes both commands
            // unavailable again.
            Assert.Equal("2002", AddInJobTests.Properties(workbook)["BimRef"]);
            Assert.Equal("School model", AddInJobTests.Properties(workbook)["BimName"]);
            Assert.True(viewModel.IsAvailable(typeof(UpdateBindingsFromTableCommand)));
            Assert.True(viewModel.IsAvailable(typeof(DetachFromLpBimObjectCommand)));

            TestAddIn.Wait(viewModel.Run(typeof(DetachFromLpBimObjectCommand)));
            Assert.Equal("-1", AddInJobTests.Properties(workbook)["BimRef"]);
            Assert.Equal(string.Empty, AddInJobTests.Properties(workbook)["BimName"]);
            Assert.False(viewModel.IsAvailable(typeof(UpdateBindingsFromTableCommand)));
            Assert.False(viewModel.IsAvailable(typeof(DetachFromLpBimObjectCommand)));
        }

        [Fact]
        public void ExportTheTableCreatesParentsFirstThenEditsChangedRows()
        {
            var workbook = TestAddIn.Start(Sheet);
            var viewModel = TestAddIn.SignedIn();
            var workplace = TestServer.SignedIn();

            TestAddIn.Wait(viewModel.Run(typeof(ExportToRenreRioFromTableCommand)));
            // Rows 3 to 6 each receive an id; ids 0 to 2 must increase and all four must differ,
            // so Section A is created before its elements.
            var ids = Enumerable.Range(3, 4).Select(row => long.Parse(Id(workbook, row).Value.ToString())).ToList();
            Assert.True(ids[0] < ids[1] && ids[1] < ids[2] && ids.Distinct().Count() == 4);
            var wall = workplace.GetObject(ids[1]);
            Assert.Equal("Wall 1", (string)wall["name"]);
            // The wall's syncsection relation points to Section A's id, and the sheet's "true" is
            // stored as "True".
            Assert.Equal(ids[0], (long)wall["attributes"].Single(x => (string)x["knownId"] == "syncsection")["relationValue"]["values"][0]["id"]);
            Assert.Equal("True", (string)wall["attributes"].Single(x => (string)x["knownId"] == "syncapproved")["value"]);

            var section = workplace.GetObject(ids[0]);
            // After Wall 1's volume (row 4, column 6) changes to 14, a second export keeps all
            // ids, updates only the wall's timestamp and leaves Section A's timestamp unchanged.
            workbook.Worksheets[0].Cells[4, 6].Value = "14";
            TestAddIn.Wait(viewModel.Run(typeof(ExportToRenreRioFromTableCommand)));
            Assert.Equal(ids, Enumerable.Range(3, 4).Select(row => long.Parse(Id(workbook, row).Value.ToString())));
            Assert.Equal("14", (string)workplace.GetObject(ids[1])["attributes"].Single(x => (string)x["knownId"] == "syncvolume")["value"]);
            Assert.Equal("Slab 1", (string)workplace.GetObject(ids[2])["name"]);
            Assert.Equal((long)section["timestamp"], (long)workplace.GetObject(ids[0])["timestamp"]);
            Assert.NotEqual((long)wall["timestamp"], (long)workplace.GetObject(ids[1])["timestamp"]);
        }

        [Fact]
        public void RowsWithoutTypeAreSkippedAndARowWithoutItsRequiredValueStopsTheExport()
        {
            // Row "1" has no type and is skipped, Section C is exported, and Section D lacks its
            // required Code, so it fails with an error naming Code and its element Wall D is left
            // without an id too.
            var rows = Sheet.Take(2).Concat(new[]
            {
                new object[] { "1", null, null, "Note" },
                new object[] { "2", "Construction/Section", null, "Section C", "S-C" },
                new object[] { "3", "Construction/Section", null, "Section D" },
                new object[] { "3.1", "Construction/Element", null, "Wall D" }
            }).ToArray();
            var workbook = TestAddIn.Start(rows);
            var viewModel = TestAddIn.SignedIn();

            TestAddIn.Wait(viewModel.Run(typeof(ExportToRenreRioFromTableCommand)));
            Assert.Null(Id(workbook, 3).Value);
            Assert.NotNull(Id(workbook, 4).Value);
            Assert.Null(Id(workbook, 5).Value);
            Assert.Null(Id(workbook, 6).Value);
            Assert.Contains(viewModel.Messages, x => x.Level == RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Error && x.DetailMessage.Contains("The value of the variable Code is null."));
        }

        [Fact]
        public void HeaderAndCellsGivenByFormulasExportTheRow()
        {
            var workbook = TestAddIn.Start(Sheet.Take(2).Concat(new[]
            {
                new object[] { "1", "Bim/Bim", null, "Model A" },
                new object[] { "2", "Bim/Bim", null, "Model B" },
                new object[] { "3", "Bim/Bim", null, "Main model" }
            }).ToArray());
            // Value is set alongside Formula so that each cell holds its result: the header
            // becomes "bimlinkedmodels" and row 5's cell becomes "Model AModel B", the names of
            // rows 3 and 4 joined.
            workbook.Worksheets[0].Cells[2, 5].Value = "bimlinkedmodels";
            workbook.Worksheets[0].Cells[2, 5].Formula = "=LOWER(\"BimLinkedModels\")";
            workbook.Worksheets[0].Cells[5, 5].Value = "Model AModel B";
            workbook.Worksheets[0].Cells[5, 5].Formula = "=D3&D4";
            var viewModel = TestAddIn.SignedIn();

            TestAddIn.Wait(viewModel.Run(typeof(ExportToRenreRioFromTableCommand)));
            var main = TestServer.SignedIn().GetObject(long.Parse(Id(workbook, 5).Value.ToString()));
            // The main model's bimlinkedmodels relation must list the ids of Model A and Model B
            // in that order.
            Assert.Equal(new[] { Id(workbook, 3).Value.ToString(), Id(workbook, 4).Value.ToString() },
                main["attributes"].Single(x => (string)x["knownId"] == "bimlinkedmodels")["relationValue"]["values"].Select(x => x["id"].ToString()));
        }

        [Fact]
        public void UpdateBimBindingsFromTheTable()
        {
            var workbook = TestAddIn.Start(Sheet);
            var viewModel = TestAddIn.SignedIn();
            TestAddIn.Wait(viewModel.Run(typeof(ExportToRenreRioFromTableCommand)));
            AttachBim(viewModel, "Tower model");

            TestAddIn.Wait(viewModel.Run(typeof(UpdateBindingsFromTableCommand)));
            var workplace = TestServer.SignedIn();
            var slabId = long.Parse(Id(workbook, 5).Value.ToString());
            // Reads from the server which elements are bound to the slab under id 2001.
            var bound = workplace.ExecuteMethod<LinkedBimElementsDto>("bim_integration", "bim/bound_elements", new Newtonsoft.Json.Linq.JObject { { "id", 2001 }, { "objectId", slabId } }, 0, "GET");
            // The slab's cell "102,103" binds both elements, and the check operation then reports
            // "2 of 2 is bound".
            Assert.Equal(new[] { 102, 103 }, bound.bimElements.Select(x => x.objectId).OrderBy(x => x));
            Assert.Contains(viewModel.Messages, x => x.Message == "Check bindings to BIM elements completed" && x.DetailMessage.Contains("2 of 2 is bound"));
            var bimAdapter = RenreRio.Sync.Engine.ContainerConfigure.Container.Resolve<RenreRio.Sync.Model.Adapters.IRenreRioBimAdapter>();
            // Asks for the object types bound to element 101 and to 999; exactly one entry comes
            // back, with ObjectTypeId 42.
            Assert.Equal(42, bimAdapter.GetBindedObjectsTypes(2001, new long[] { 101, 999 }).Single().ObjectTypeId);
        }
    }
}
