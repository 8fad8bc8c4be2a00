/*
 * Tests for the sync engine's rules. They cover how DependencyCollector orders objects and walks
 * their links, how LinkHandler names sheet rows and parses those names, and how RowsManagerBuilder
 * finds parent links in a structure column or an "lplinks" sheet. They also check which
 * distinctions ObjectsComparer reports and how BaseSyncOperation.Execute turns success, failure,
 * cancellation and unavailability into states and messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using RenreRio.Plugin.Excel.Adapters;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Engine;
using RenreRio.Sync.Engine.Commands;
using RenreRio.Sync.Engine.Tables;
using RenreRio.Sync.Model;
using Xunit;
using Value = RenreRio.Sync.Model.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Tests
{
    public class DependencyAndLinkTests
    {
        [Fact]
        public void CreationQueuePutsParentsFirst()
        {
            var collector = new DependencyCollector();
            // Each key maps a parent id to its children, and the null entry marks "2" as a node
            // with no children.
            collector.BuildDependencies(new Dictionary<string, IEnumerable<string>>
            {
                { "1", new[] { "1.1", "1.2" } }, { "1.1", new[] { "1.1.1" } }, { "2", null }
            });

            // Parents come before their children: root 1, its children 1.1 and 1.2, grandchild
            // 1.1.1, then the other root 2.
            Assert.Equal(new[] { "1", "1.1", "1.2", "1.1.1", "2" }, collector.GetObjectCreationQueue());
            // Limiting the queue to "1.1.1" returns its ancestor chain, root first. With the true
            // flag, only the requested id is returned.
            Assert.Equal(new[] { "1", "1.1", "1.1.1" }, collector.GetObjectCreationQueue(new[] { "1.1.1" }));
            Assert.Equal(new[] { "1.1.1" }, collector.GetObjectCreationQueue(new[] { "1.1.1" }, true));
            Assert.Equal(new[] { "1.1" }, collector.GetParentsObjectsById("1.1.1"));
            Assert.Equal(new[] { "1.1", "1.2" }, collector.GetDependedOnRowsByRow("1"));
            // An unknown id gives an empty result, not an exception.
            Assert.Empty(collector.GetParentsObjectsById("unknown"));

            // A second build replaces the earlier graph, and the cycle a↔b still ends with each id
            // listed once.
            collector.BuildDependencies(new Dictionary<string, IEnumerable<string>> { { "a", new[] { "b" } }, { "b", new[] { "a" } } });
            Assert.Equal(new[] { "a", "b" }, collector.GetObjectCreationQueue());
        }

        [Fact]
        public void LinkNamesASheetRowAndReadsBack()
        {
            var handler = new LinkHandler();
            var workbook = TestAddIn.Start(new object[] { "a" });
            var sheet = new Worksheet(new ClientTableAdapter(new OperationsConfig(), handler), workbook.Worksheets[0], false);

            // Links take the form prefix_sheet_row, so sheet "Sheet1" and row 7 with prefix "link"
            // give "link_Sheet1_7".
            var link = handler.GenerateLink(sheet, 7, "link");
            Assert.Equal("link_Sheet1_7", link);
            Assert.Equal(Tuple.Create("Sheet1", 7), handler.GetWorksheetNameAndRowByLink(link, "link"));
            Assert.Null(handler.GetWorksheetNameAndRowByLink("row_Sheet1_7", "link"));
            // A sheet name that contains underscores still parses, with the row taken from the
            // last segment. A wrong prefix or a non-numeric row gives null.
            Assert.Equal(Tuple.Create("My_Sheet", 7), handler.GetWorksheetNameAndRowByLink("link_My_Sheet_7", "link"));
            Assert.Null(handler.GetWorksheetNameAndRowByLink("link_Sheet1_x", "link"));

            workbook.AddWorksheet("Rooms");
            workbook.AddWorksheet("Levels");
            workbook.Worksheets[0].Cells[3, 2].Value = "x";
            workbook.Worksheets[0].Cells[3, 2].Formula = "=Rooms!B3&Levels!C4";
            // Referenced cells come back in formula order with numeric positions, so Rooms!B3
            // becomes row 3, column 2.
            Assert.Equal(new[] { "Sheet name: Rooms. Row number: 3, column number: 2.", "Sheet name: Levels. Row number: 4, column number: 3." },
                new Cell(workbook.Worksheets[0], null, null, 3, 2).GetCellsFromFormula().Select(x => x.ToString()));
        }

        private static ClientTableAdapter TableAdapter()
        {
            var config = new OperationsConfig();
            // Every rows-manager test builds its adapter with this edit state set.
            config.SetEditRenreRioObjectState();
            return new ClientTableAdapter(config, new LinkHandler());
        }

        private static IDictionary<string, IEnumerable<string>> Links(ClientTableAdapter adapter)
        {
            var manager = new RowsManagerBuilder(adapter, new LinkHandler(), new LinksCollector()).Build();
            // Maps each row's LinkId, in queue order, to the LinkIds of that row's parents.
            return manager.GetRowsQueue().ToDictionary(x => x.LinkId, x => manager.GetParentsRowsByRow(x).Select(p => p.LinkId));
        }

        [Fact]
        public void RowsManagerTakesLinksFromStructureColumnOrRowsOrLinksSheet()
        {
            TestAddIn.Start(TableJobTests.Sheet);
            var links = Links(TableAdapter());
            // With the structure column present, rows 3 to 6 get links, and row 5's only parent is
            // row 3.
            Assert.Equal(new[] { "link_Sheet1_3", "link_Sheet1_4", "link_Sheet1_5", "link_Sheet1_6" }, links.Keys);
            Assert.Equal(new[] { "link_Sheet1_3" }, links["link_Sheet1_5"]);
            Assert.Empty(links["link_Sheet1_6"]);

            // Dropping the first cell of every row leaves four links, none of which has a parent.
            TestAddIn.Start(TableJobTests.Sheet.Select(x => x.Skip(1).ToArray()).ToArray());
            links = Links(TableAdapter());
            Assert.Equal(4, links.Count);
            Assert.All(links.Values, Assert.Empty);

            var workbook = TestAddIn.Start(TableJobTests.Sheet.Select(x => x.Skip(1).ToArray()).ToArray());
            var linksSheet = workbook.AddWorksheet("lplinks");
            // In the "lplinks" sheet, column 1 holds the parent link and column 2 the child. Only
            // these two rows are queued, parent first.
            linksSheet.Cells[3, 1].Value = "link_Sheet1_6";
            linksSheet.Cells[3, 2].Value = "link_Sheet1_3";
            links = Links(TableAdapter());
            Assert.Equal(new[] { "link_Sheet1_6", "link_Sheet1_3" }, links.Keys);
            Assert.Equal(new[] { "link_Sheet1_6" }, links["link_Sheet1_3"]);

            // The appended row repeats "2" in the first column, so building fails and names both
            // rows, 7 and 6.
            TestAddIn.Start(TableJobTests.Sheet.Concat(new[] { new object[] { "2", "Construction/Section", null, "Copy", "S-C" } }).ToArray());
            var error = Assert.Throws<Exception>(() => Links(TableAdapter()));
            Assert.Contains("You have duplicates of links \"2\" in rows: 7,6", error.Message);
        }
    }

    public class ComparerAndOperationTests
    {
        private static BaseObject Object(string syncId, IBaseObject parent, params IValue[] values)
        {
            return new BaseObject(values.ToList()) { SyncId = syncId, Parent = parent };
        }

        private static IValue Text(string knownId, string value) => Value.Create(knownId, value, knownId, true, ValueType.String);

        [Fact]
        public void ComparerFindsEveryDistinction()
        {
            var comparer = new ObjectsComparer(null);
            var parent = Object("p", null);
            var otherParent = Object("q", null);
            // The first array is the origin and the second the target. "new" exists only in the
            // origin and "gone" only in the target. "moved" has parent p versus q, and "orphan"
            // loses its parent. "same" produces no result, which leaves 5 results.
            comparer.Compare(
                new IBaseObject[] { Object("same", null, Text("a", "1")), Object("changed", null, Text("a", "1"), Text("b", "x")), Object("moved", parent), Object("orphan", parent), Object("new", null) },
                new IBaseObject[] { Object("same", null, Text("a", "1")), Object("changed", null, Text("a", "2"), Text("b", "x")), Object("moved", otherParent), Object("orphan", null), Object("gone", null) });

            // Objects missing on one side have a null Origin or Target, so the key falls back to
            // the other side.
            var results = comparer.ComparisonResults.ToDictionary(x => (x.Origin ?? x.Target).SyncId);
            Assert.Equal(5, results.Count);
            Assert.Equal(DistinctionType.TargetObjectNotFound, results["new"].DistinctionType);
            Assert.Equal(DistinctionType.OriginObjectNotFound, results["gone"].DistinctionType);
            Assert.Equal(DistinctionType.TargetObjectParentIsDifferent, results["moved"].DistinctionType);
            Assert.Equal(DistinctionType.TargetObjectParentNotFound, results["orphan"].DistinctionType);
            Assert.Equal(DistinctionType.TargetObjectValuesChanged, results["changed"].DistinctionType);
            // Only value "a" changed from 1 to 2, so it is the single distinction, and the
            // unchanged "b" is left out.
            Assert.Equal("2", results["changed"].Distinctions.Single().TargetValue.ValueAsString());
            // CyraliaId is taken from the object whose CyraliaObjectId is 5.
            Assert.Equal(5L, new ComparisonResult(DistinctionType.TargetObjectValuesChanged, new BaseObject(new List<IValue>()) { CyraliaObjectId = 5 }, Object("new", null)).CyraliaId);
        }

        /// <summary>
        /// An operation that runs the given action as Start, with a fixed availability and a
        /// DisplayName that appears in its messages.
        /// </summary>
        public class TestOperation : BaseSyncOperation
        {
            private readonly Action _start;

            public TestOperation(Action start, bool isAvailable = true)
            {
                _start = start;
                IsAvailable = isAvailable;
                DisplayName = "Test operation";
            }

            public override bool IsAvailable { get; }

            protected override void Start() => _start();
        }

        [Fact]
        public void OperationStatesAndMessages()
        {
            TestAddIn.Start();
            TestAddIn.Configure();

            var completed = new TestOperation(() => { });
            // Execute catches what Start throws. A normal return gives Completed and one message
            // "<DisplayName> completed".
            completed.Execute();
            Assert.Equal(SyncOperationState.Completed, completed.State);
            Assert.Equal("Test operation completed", completed.Messages.Single().Message);

            var failed = new TestOperation(() => throw new InvalidOperationException("broken"));
            // Any other exception gives Failed and one Error message with the exception text in
            // its detail, without rethrowing.
            failed.Execute();
            Assert.Equal(SyncOperationState.Failed, failed.State);
            Assert.Equal(SyncMessageLevel.Error, failed.Messages.Single().Level);
            Assert.Contains("broken", failed.Messages.Single().DetailMessage);

            var cancelled = new TestOperation(() => throw new OperationCanceledException());
            // OperationCanceledException is kept apart from other failures and yields Cancelled.
            cancelled.Execute();
            Assert.Equal(SyncOperationState.Cancelled, cancelled.State);
            Assert.Equal("Test operation cancelled", cancelled.Messages.Single().Message);

            // An unavailable operation throws a plain Exception instead of recording a message.
            Assert.Equal("Command is not available", Assert.Throws<Exception>(() => new TestOperation(() => { }, false).Execute()).Message);
            Assert.False(new CreateNewProjectCommand(TestServer.SignedIn(), new ClientProjectAdapter(), null).IsAvailable);

            var manufacturers = ContainerConfigure.Container.Resolve<LoadLpEquipmentManufacturersOperation>();
            manufacturers.Execute();
            // Running the manufacturers operation records one message whose detail reports that
            // the building object is not loaded.
            Assert.Contains("VALREDOR Building Building object is not loaded", manufacturers.Messages.Single().DetailMessage);
        }
    }
}
