// Stand-in for Microsoft Excel (a host program that cannot run here) and its interop types, compiled into
// RenreRio.Plugin.Excel. Only the members the add-in calls: an application with workbooks of worksheets,
// each an in-memory grid of cells; the workbook's custom document properties keep named values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSearchOrder
    {
        xlByRows = 1,
        xlByColumns = 2
    }

    public enum XlSearchDirection
    {
        xlNext = 1,
        xlPrevious = 2
    }

    public class Application
    {
        public object StatusBar { get; set; }

        public Workbook ActiveWorkbook { get; set; }

        public Worksheet ActiveSheet { get; set; }

        private Range _selection;

        public Range Selection
        {
            get => _selection ?? ActiveSheet?.Cells[1, 1];
            set => _selection = value;
        }

        /// <summary>
        /// Worksheets is a zero-based List here, unlike Excel's Worksheets collection, whose first
        /// sheet has index 1.
        /// </summary>
        public List<Worksheet> Worksheets => ActiveWorkbook?.Worksheets ?? new List<Worksheet>();
    }

    public class Workbook
    {
        public List<Worksheet> Worksheets { get; } = new List<Worksheet>();

        public object CustomDocumentProperties { get; } = new CustomDocumentProperties();

        public Worksheet AddWorksheet(string name)
        {
            var worksheet = new Worksheet(name);
            Worksheets.Add(worksheet);
            return worksheet;
        }
    }

    public class CustomDocumentProperties : DocumentProperties
    {
        private readonly List<CustomProperty> _properties = new List<CustomProperty>();

        /// <summary>
        /// A name that is not defined gives null in this stub, unlike Excel, which throws when a
        /// missing custom property is requested.
        /// </summary>
        public object this[string name] => _properties.FirstOrDefault(x => x.Name == name)?.Value;

        public IEnumerator GetEnumerator() => _properties.ToList().GetEnumerator();

        public DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value, object LinkSource)
        {
            if (_properties.Any(x => x.Name == Name)) throw new ArgumentException($"Property {Name} already exists");

            var property = new CustomProperty(this) { Name = Name, Value = Value };
            _properties.Add(property);
            return property;
        }

        private class CustomProperty : DocumentProperty
        {
            private readonly CustomDocumentProperties _owner;

            public CustomProperty(CustomDocumentProperties owner)
            {
                _owner = owner;
            }

            public string Name { get; set; }

            public object Value { get; set; }

            public void Delete() => _owner._properties.Remove(this);
        }
    }

    /// <summary>A control of Excel's ribbon, as Excel hands it to the add-in's callbacks</summary>
    public class RibbonControl : IRibbonControl
    {
        public string Id { get; set; }
    }

    public class Worksheet
    {
        internal readonly Dictionary<Tuple<int, int>, Range> CellsByAddress = new Dictionary<Tuple<int, int>, Range>();

        public Worksheet(string name)
        {
            Name = name;
            Cells = new Range(this, 1, 1, 1048576, 16384);
        }

        public string Name { get; set; }

        public Range Cells { get; }

        public Range Rows => Cells.Rows;

        public Range Columns => Cells.Columns;

        public Range Range => Cells;
    }

    public class Range : IEnumerable
    {
        private readonly int _rowCount;
        private readonly int _columnCount;
        private object _value;
        private object _formula;

        internal Range(Worksheet worksheet, int row, int column, int rowCount = 1, int columnCount = 1)
        {
            Worksheet = worksheet;
            Row = row;
            Column = column;
            _rowCount = rowCount;
            _columnCount = columnCount;
        }

        public Worksheet Worksheet { get; }

        public int Row { get; }

        public int Column { get; }

        public int Count => ByRows ? _rowCount : ByColumns ? _columnCount : _rowCount * _columnCount;

        public Range Cells => this;

        public Range Rows => new Range(Worksheet, Row, Column, _rowCount, _columnCount) { ByRows = true };

        public Range Columns => new Range(Worksheet, Row, Column, _rowCount, _columnCount) { ByColumns = true };

        public IEnumerable<Range> Areas => new[] { this };

        public Interior Interior { get; } = new Interior();

        private bool ByRows { get; set; }

        private bool ByColumns { get; set; }

        public Range this[int row, int column]
        {
            get
            {
                var address = Tuple.Create(Row + row - 1, Column + column - 1);
                if (!Worksheet.CellsByAddress.TryGetValue(address, out var cell))
                    Worksheet.CellsByAddress[address] = cell = new Range(Worksheet, address.Item1, address.Item2);
                return cell;
            }
        }

        public Range this[string address]
        {
            get
            {
                var letters = new string(address.TakeWhile(char.IsLetter).ToArray()).ToUpperInvariant();
                if (letters.Length == 0 || !int.TryParse(address.Substring(letters.Length), out var row) || row < 1)
                    throw new ArgumentException($"Wrong cell address {address}");

                return this[row, letters.Aggregate(0, (column, letter) => column * 26 + letter - 'A' + 1)];
            }
        }

        public object Value
        {
            get => _value;
            set
            {
                _value = value;
                _formula = null;
            }
        }

        public object Formula
        {
            get => _formula ?? (_value == null ? string.Empty : Convert.ToString(_value));
            set => _formula = value;
        }

        /// <summary>
        /// This stub ignores What, After, LookIn, LookAt, MatchCase, MatchByte and SearchFormat,
        /// and the range itself. It returns the first non-empty cell of the whole worksheet in the
        /// chosen order, or the last one for xlPrevious, or null. Excel instead searches the range
        /// for cells matching What.
        /// </summary>
        public Range Find(object What, object After, object LookIn, object LookAt, XlSearchOrder SearchOrder,
            XlSearchDirection SearchDirection, bool MatchCase, object MatchByte, object SearchFormat)
        {
            var cells = Worksheet.CellsByAddress.Values.Where(x => x.Value != null && !string.IsNullOrEmpty(Convert.ToString(x.Value))).ToList();
            var ordered = SearchOrder == XlSearchOrder.xlByRows
                ? cells.OrderBy(x => x.Row).ThenBy(x => x.Column)
                : cells.OrderBy(x => x.Column).ThenBy(x => x.Row);

            return SearchDirection == XlSearchDirection.xlPrevious ? ordered.LastOrDefault() : ordered.FirstOrDefault();
        }

        public IEnumerator GetEnumerator()
        {
            if (ByRows) return Enumerable.Range(Row, _rowCount).Select(x => new Range(Worksheet, x, Column, 1, _columnCount)).GetEnumerator();
            if (ByColumns) return Enumerable.Range(Column, _columnCount).Select(x => new Range(Worksheet, Row, x, _rowCount)).GetEnumerator();

            return Enumerable.Range(0, _rowCount * _columnCount).Select(x => this[x / _columnCount + 1, x % _columnCount + 1]).GetEnumerator();
        }
    }

    public class Interior
    {
        public object Color { get; set; }
    }
}
