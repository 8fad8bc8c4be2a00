/*
 * Unit tests pin down how the sync model's Value converts, compares, clones and serializes, how
 * ProjectLinkSettings loads, resets, copies and saves, and how the natural string comparer and
 * date helpers behave. ValueTests builds values either with the constructor, which infers the
 * type, or with Value.Create, which is given one. ProjectLinkSettingsTests works on settings
 * directly and through a stub project adapter that supplies ProjectId 5 and records what Save
 * writes. The tests share no state except the Copy/Paste buffer, which the clone test shows is
 * shared by all ProjectLinkSettings instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.Comparers;
using Xunit;
using Value = RenreRio.Sync.Model.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Tests
{
    public class ValueTests
    {
        [Fact]
        public void DefaultValueTakesTheTypeOfItsValue()
        {
            // The constructor takes ValueType from the runtime type of the default value: int,
            // long, string, double and bool map to their own types, while a float or null has no
            // mapping and is refused with ArgumentException.
            Assert.Equal(ValueType.Int, new Value("a", 5, true, "").ValueType);
            Assert.Equal(ValueType.Long, new Value("a", 5L, true, "").ValueType);
            Assert.Equal(ValueType.String, new Value("a", "x", true, "").ValueType);
            Assert.Equal(ValueType.Double, new Value("a", 1.5, true, "").ValueType);
            Assert.Equal(ValueType.Boolean, new Value("a", true, true, "").ValueType);
            Assert.Throws<ArgumentException>(() => new Value("a", 1.5f, true, ""));
            Assert.Throws<ArgumentException>(() => new Value("a", null, true, ""));
        }

        [Fact]
        public void ConvertsToItsValueType()
        {
            // Value.Create converts the input to the requested type, so the text "42" becomes 42
            // and the int 7 becomes 7L.
            Assert.Equal(42, Value.Create("a", "42", "", false, ValueType.Int).ValueAsInt());
            Assert.Equal(7L, Value.Create("a", 7, "", false, ValueType.Long).ValueAsLong());
            // A comma and a dot are both read as decimal separators here: "2,5" gives 2.5 and
            // "-2.5" gives -2.5.
            Assert.Equal(2.5, Value.Create("a", "2,5", "", false, ValueType.Double).ValueAsDouble());
            Assert.Equal(-2.5, Value.Create("a", "-2.5", "", false, ValueType.Double).ValueAsDouble());
            var start = new DateTime(2024, 3, 1, 10, 30, 15, 250);
            // A DateTime keeps its milliseconds, while a Date drops the time of day: "2024-03-01
            // 10:30" reads back as midnight on 1 March 2024.
            Assert.Equal(start, Value.Create("a", start, "", true, ValueType.DateTime).ValueAsDateTime());
            Assert.Equal(true, Value.Create("a", "True", "", false, ValueType.Boolean).ValueAsBool());
            Assert.Equal(new DateTime(2024, 3, 1), Value.Create("a", "2024-03-01 10:30", "", true, ValueType.Date).ValueAsDate());
            // A relation holds an object id, so "12" reads as 12L, or as the one-item list ["12"];
            // text that is not an id, such as "Section A", is refused when the value is created.
            Assert.Equal(12L, Value.Create("a", "12", "", true, ValueType.Relation).ValueAsRelation());
            Assert.Equal(new List<string> { "12" }, Value.Create("a", "12", "", true, ValueType.Relation).ValueAsMultiplyRelation());
            Assert.Throws<ArgumentException>(() => Value.Create("a", "Section A", "", true, ValueType.Relation));
            // RelationMultiple splits its text on commas, so "1,2" becomes ["1", "2"].
            Assert.Equal(new List<string> { "1", "2" }, Value.Create("a", "1,2", "", true, ValueType.RelationMultiple).ValueAsMultiplyRelation());
            // Creation throws ArgumentException for text that does not parse, for null under Int,
            // and for ValueType.Invalid whatever the input.
            Assert.Throws<ArgumentException>(() => Value.Create("a", "x", "", false, ValueType.Int));
            Assert.Throws<ArgumentException>(() => Value.Create("a", null, "", false, ValueType.Int));
            Assert.Throws<ArgumentException>(() => Value.Create("a", 1, "", false, ValueType.Invalid));
        }

        [Fact]
        public void ValueAsStringOfText()
        {
            // ValueAsString writes numbers as text, trims " it's " to "its" with the apostrophe
            // removed, formats a double with two decimals in the current culture, and returns null
            // for a null value.
            Assert.Equal("12", Value.Create("a", 12, "", true, ValueType.String).ValueAsString());
            Assert.Equal("its", Value.Create("a", " it's ", "", true, ValueType.String).ValueAsString());
            Assert.Equal(string.Format("{0:0.00}", 3.1), Value.Create("a", 3.1, "", true, ValueType.String).ValueAsString());
            Assert.Null(Value.Create("a", null, "", true, ValueType.String).ValueAsString());
        }

        [Fact]
        public void EqualsComparesAcrossTypesAndPrecision()
        {
            // Equals looks past ValueType and blank text: an empty string equals a single space,
            // and a String equals a Date holding the same date text.
            Assert.True(Value.Create("a", "", "", true, ValueType.String).Equals(Value.Create("b", " ", "", true, ValueType.String)));
            Assert.True(Value.Create("a", "2024-03-01", "", true, ValueType.String).Equals(Value.Create("b", "2024-03-01", "", true, ValueType.Date)));
            // The trailing 2 is a precision of two decimals on the first operand: 1.004 rounds to
            // 1.00 and equals 1.0, while 1.01 does not; the clone keeps that precision, so it
            // differs from 1.0 too.
            Assert.True(Value.Create("a", 1.004, "", false, ValueType.Double, 2).Equals(Value.Create("b", 1.0, "", false, ValueType.Double)));
            Assert.False(Value.Create("a", 1.01, "", false, ValueType.Double, 2).Equals(Value.Create("b", 1.0, "", false, ValueType.Double)));
            Assert.False(((IValue)Value.Create("a", 1.01, "", false, ValueType.Double, 2).Clone()).Equals(Value.Create("b", 1.0, "", false, ValueType.Double)));
            // The loosened comparison does not reach across numbers and text: Int 1 and String "1"
            // are not equal.
            Assert.False(Value.Create("a", 1, "", false, ValueType.Int).Equals(Value.Create("b", "1", "", false, ValueType.String)));
        }

        [Fact]
        public void CloneAndSerializationKeepTheValue()
        {
            var relations = Value.Create("a", "1,2", "", true, ValueType.RelationMultiple);
            // The clone still yields the list ["1", "2"] from its own ValueAsMultiplyRelation.
            Assert.Equal(new List<string> { "1", "2" }, ((IValue)relations.Clone()).ValueAsMultiplyRelation());

            var serializer = new DataContractJsonSerializer(typeof(Value));
            var stream = new MemoryStream();
            // A Long with no value goes through a JSON round trip and must come back as null
            // rather than a number.
            serializer.WriteObject(stream, Value.Create("a", null, "", true, ValueType.Long));
            // The stream is rewound because WriteObject leaves it at its end, where ReadObject
            // would find nothing to read.
            stream.Position = 0;
            Assert.Null(((Value)serializer.ReadObject(stream)).ValueAsLong());
        }

        [Fact]
        public void TasksAndRelationsOfObjects()
        {
            // A new ProjectTask starts with an empty Children collection, not a null one.
            Assert.Empty(new ProjectTask(new List<IValue>()).Children);

            var clientObject = new BaseObject(new List<IValue>()) { UniqueId = "client-1" };
            var renreRioObject = new BaseObject(new List<IValue>()) { Id = 42 };
            // The relation takes LpObjectId from the second object's Id, and takes both
            // ClientObjectSyncId and ClientObjectUniqueId from the first object's UniqueId.
            var relation = new ObjectRelation(clientObject, renreRioObject);
            Assert.Equal(42L, relation.LpObjectId);
            Assert.Equal("client-1", relation.ClientObjectSyncId);
            Assert.Equal("client-1", relation.ClientObjectUniqueId);
        }

        [Fact]
        public void SetFromAnotherValueNeedsTheSameType()
        {
            var value = Value.Create("a", 1L, "", false, ValueType.Long);
            // Set copies the value of another Value of the same ValueType; a String source is
            // refused even though its text "9" would parse as a long.
            value.Set(Value.Create("b", 9L, "", false, ValueType.Long));
            Assert.Equal(9L, value.ValueAsLong());
            Assert.Throws<ArgumentException>(() => value.Set(Value.Create("b", "9", "", false, ValueType.String)));
        }
    }

    public class ProjectLinkSettingsTests
    {
        /// <summary>
        /// Stub project adapter: GetSettingsDict supplies only ProjectId = 5, and the two save
        /// methods keep their arguments in Saved and SavedRelations for the assertions; every other
        /// member returns an empty list, null or a fixed value.
        /// </summary>
        private class SettingsAdapter : IClientProjectAdapter
        {
            public IDictionary<string, string> Saved;
            public Dictionary<long, ObjectRelation> SavedRelations;
            public IDictionary<string, IValue> GetSettingsDict() => new Dictionary<string, IValue> { { "ProjectId", Value.CreateDefault("ProjectId", 5L) } };
            public void SaveSettingsDict(IDictionary<string, string> settingsDict) => Saved = settingsDict;
            public List<ObjectRelation> GetTaskRelations() => new List<ObjectRelation>();
            public void SaveTaskRelations(Dictionary<long, ObjectRelation> relations) => SavedRelations = relations;
            public Project LoadProject() => null;
            public LinkState WorkplaceLinkState { get; set; }
            public ClientProjectState ClientProjectState => ClientProjectState.ReadyToSync;
            public bool HasTasksToSynchronize { get; set; }
            public Project CurrentProject => null;
            public string Name => "book";
            public void CreateTask(ProjectTask projectTask) { }
            public void UpdateTasks(List<ProjectTask> projectTasks, List<string> attributes) { }
            public List<ProjectTask> GetProjectTasks() => new List<ProjectTask>();
            public DateTime GetProjectStart() => DateTime.Today;
        }

        [Fact]
        public void DefaultsAndSetValue()
        {
            // Unset settings read as -1 and the empty string; SetValue parses text by key, ignores
            // an unknown key, and throws FormatException when BimRef is given non-numeric text.
            var settings = new ProjectLinkSettings();
            Assert.Equal(-1L, settings.ProjectId);
            Assert.Equal(string.Empty, settings.ProjectName);
            settings.SetValue("ProjectId", "17");
            settings.SetValue("ProjectName", "Tower");
            settings.SetValue("Unknown", "1");
            Assert.Equal(17L, settings.ProjectId);
            Assert.Equal("Tower", settings.ProjectName);
            Assert.Throws<FormatException>(() => settings.SetValue("BimRef", "x"));
        }

        [Fact]
        public void SetDefaultLinkSettingsResetsOnlyThatType()
        {
            var settings = new ProjectLinkSettings();
            settings.SetProjectId(3);
            settings.SetProjectName("P");
            settings.SetBimReference(8);
            settings.SetBimName("Model");
            settings.SetBuildingId(4);

            // SetDefaultLinkSettings<T> resets only the fields of T: Building resets BuildingId,
            // Bim resets BimRef and BimName, and Project resets ProjectId and ProjectName, leaving
            // the others as they were.
            settings.SetDefaultLinkSettings<Building>();
            Assert.Equal(3L, settings.ProjectId);
            Assert.Equal(-1L, settings.BuildingId);

            settings.SetDefaultLinkSettings<Bim>();
            Assert.Equal(-1L, settings.BimRef);
            Assert.Equal(string.Empty, settings.BimName);
            Assert.Equal("P", settings.ProjectName);

            settings.SetDefaultLinkSettings<Project>();
            Assert.Equal(-1L, settings.ProjectId);
            Assert.Equal(string.Empty, settings.ProjectName);
        }

        [Fact]
        public void CloneCopyAndPasteAreIndependent()
        {
            // A constructor given an adapter loads its values from GetSettingsDict, hence
            // ProjectId 5.
            var settings = new ProjectLinkSettings(new SettingsAdapter());
            Assert.Equal(5L, settings.ProjectId);
            // Clone is independent: setting the original to 6 leaves the clone at 5, and
            // SetRelation then copies the project's ProjectId 9 into the clone.
            var clone = (ProjectLinkSettings)settings.Clone();
            settings.SetProjectId(6);
            Assert.Equal(5L, clone.ProjectId);
            var project = new Project();
            project.LinkSettings.SetProjectId(9);
            clone.SetRelation(project);
            Assert.Equal(9L, clone.ProjectId);
            // Copy stores ProjectId 6 in a buffer that any instance can Paste from; later changes
            // to the source (7) or to a pasted instance (8) leave the buffer alone, so a third
            // instance still pastes 6.
            settings.Copy();
            Assert.False(settings.IsBufferEmpty);
            var other = new ProjectLinkSettings();
            other.Paste();
            Assert.Equal(6L, other.ProjectId);
            settings.SetProjectId(7);
            other.SetProjectId(8);
            var another = new ProjectLinkSettings();
            another.Paste();
            Assert.Equal(6L, another.ProjectId);
        }

        [Fact]
        public void SaveWritesThroughTheProjectAdapter()
        {
            var adapter = new SettingsAdapter();
            var settings = new ProjectLinkSettings(adapter);
            settings.SetBimName("Model");
            // Save writes every setting as text through SaveSettingsDict, unset BimRef included as
            // "-1", and passes the task relations, which are empty here, to SaveTaskRelations.
            settings.Save();
            Assert.Equal("5", adapter.Saved["ProjectId"]);
            Assert.Equal("Model", adapter.Saved["BimName"]);
            Assert.Equal("-1", adapter.Saved["BimRef"]);
            Assert.Empty(adapter.SavedRelations);
        }
    }

    public class ComparerAndDateTests
    {
        [Fact]
        public void NaturalStringComparerOrdersNumbersByValue()
        {
            // Null sorts first, plain words sort as text, and digit runs compare by numeric value,
            // so "Room 2" < "Room 2a" < "Room 10".
            var sorted = new[] { "Room 10", "Room 2", null, "Room 2a", "Level", "Room 1" }.OrderBy(x => x, new NaturalStringComparer()).ToList();
            Assert.Equal(new[] { null, "Level", "Room 1", "Room 2", "Room 2a", "Room 10" }, sorted);
        }

        [Fact]
        public void DateTimeExtensionFormatsAndComparesToMinutes()
        {
            var date = new DateTime(2024, 5, 6, 7, 8, 9, 123);
            // ToFormattedString writes the date and time with milliseconds and a trailing Z; here
            // the clock fields 07:08:09.123 come out unchanged.
            Assert.Equal("2024-05-06T07:08:09.123Z", date.ToFormattedString());
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 0), date.ResetToMinute());
            // EqualToMinutes ignores seconds and milliseconds: 7:08:09 matches 7:08:59 but not
            // 7:09:00.
            Assert.True(date.EqualToMinutes(new DateTime(2024, 5, 6, 7, 8, 59)));
            Assert.False(date.EqualToMinutes(new DateTime(2024, 5, 6, 7, 9, 0)));
        }
    }
}
