/*
 * Turns one table row into an object of the type named in that row, either by creating it through
 * the object creator or by queueing it for update. Create reads the row's id cell and type cell
 * and gets a template for the type. It maps each column whose header row holds a known id onto a
 * template attribute, then adds values taken from the object ids of parent rows. The collected
 * values become a BaseObject. A new object's id is written back into the row's id cell, while an
 * existing editable object is added to the adapter's ClientObjectsToUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.CyraliaObject;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Model;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Engine.Tables
{
    public class RenreRioObjectFromTableCreator : IRenreRioObjectFromTableCreator
    {
        /// <summary>
        /// Templates keyed by the trimmed type name, compared case-sensitively, for the life of
        /// this instance. A null build result is stored too, so a type name that yields no template
        /// is not built again.
        /// </summary>
        private IDictionary<string, ICyraliaObjectTemplate> _templates =
            new Dictionary<string, ICyraliaObjectTemplate>();

        private readonly IOperationsConfig _operationsConfig;
        private readonly ICyraliaObjectTemplateBuilder _cyraliaObjectTemplateBuilder;
        private readonly ICyraliaObjectCreator _cyraliaObjectCreator;
        private readonly IClientTableAdapter _clientTableAdapter;
        /// <summary>
        /// Header known ids whose columns feed BIM element ids instead of template attributes.
        /// </summary>
        private const string RevitUniqueIdColumn = "linkedBimElementsRevitUniqueId";
        private const string RevitExportIdColumn = "linkedBimElementsRevitExportId";

        public RenreRioObjectFromTableCreator(IOperationsConfig operationsConfig,
            ICyraliaObjectTemplateBuilder cyraliaObjectTemplateBuilder,
            ICyraliaObjectCreator cyraliaObjectCreator, IClientTableAdapter clientTableAdapter)
        {
            _operationsConfig = operationsConfig;
            _cyraliaObjectTemplateBuilder = cyraliaObjectTemplateBuilder;
            _cyraliaObjectCreator = cyraliaObjectCreator;
            _clientTableAdapter = clientTableAdapter;
        }

        public void Create(IRow currentRow, IEnumerable<IRow> rowsParentObjects,
            IEnumerable<IRow> rowDependedObjects)
        {
            var parameters = new Dictionary<ICyraliaObjectAttribute, object>();
            var bimElementIds = new List<string>();
            var dependValues = new Dictionary<long, IEnumerable<string>>();

            var sheet = currentRow.Worksheet;
            var config = sheet.TableConfiguration;

            var idCell = sheet.GetCell(currentRow.RowIndex, config.IndexColumnRenreRioObjectId.Value);

            // existingId is -1 when the cell is empty or not a whole number, so a value below 1
            // means the row has no object yet.
            var existingId = GetExistingId(idCell);
            // With an id above 1, a row that cannot be edited is skipped unless BIM-link updating
            // is on. In link-update mode, rows without an id are skipped, so that mode only
            // touches existing objects.
            if (existingId > 1 && !currentRow.CanEdit && !_operationsConfig.CanUpdateRenreRioBimElementsLinks) return;
            if (existingId < 1 && _operationsConfig.CanUpdateRenreRioBimElementsLinks) return;

            var template = GetCyraliaObjectTemplate(sheet, currentRow.RowIndex, config.TypeNameIndexColumn.Value);
            if (template == null)
                return;

            // Columns run from StartIndexColumn through LastNonEmptyColumn inclusive. The header
            // row IndexRowKnownId names the attribute each column fills, and columns with an empty
            // header are ignored.
            for (var i = config.StartIndexColumn; i <= sheet.LastNonEmptyColumn; ++i)
            {
                var idRowCell = sheet.GetCell(config.IndexRowKnownId, i);
                var valueCell = sheet.GetCell(currentRow.RowIndex, i);

                if (idRowCell.IsValueNullOrEmpty)
                    continue;

                var knownId = idRowCell.GetValue().ToString();

                var value = valueCell.GetValue();

                // When the value is a formula that refers to exactly one cell, that cell is moved
                // to the object-id column before it is read, so the value becomes the object id in
                // the referenced row instead of the referenced cell's own content.
                if (valueCell.IsFormula)
                {
                    var collectedValues = valueCell.GetCellsFromFormula();

                    if (collectedValues.Count() == 1)
                    {
                        foreach (var c in collectedValues) c.SetColumnIndex(config.IndexColumnRenreRioObjectId.Value);
                        value = collectedValues.First().GetValue();
                    }
                }

                switch (knownId)
                {
                    // Both Revit id columns accept a comma-separated list; the ids go to
                    // BaseObject.AddBimElements and do not become attribute values in this switch.
                    case RevitUniqueIdColumn:
                    case RevitExportIdColumn:
                        var bimIds = GetBimElementIds(value);
                        if (bimIds != null)
                            bimElementIds.AddRange(bimIds);
                        break;

                    default:
                        // A header with no matching attribute in the template skips the column;
                        // continue here moves the loop on to the next column.
                        ICyraliaObjectAttribute attr = template.GetCyraliaAttributeByKnownId(knownId);

                        if (attr == null)
                            continue;

                        // A formula header outside the link-id prefix marks a reference column.
                        // Every cell the row's formula refers to is moved to the id column, and
                        // the non-empty ids are joined with commas; two referenced rows holding 12
                        // and 15 give "12,15".
                        if (idRowCell.IsFormula && !knownId.StartsWith(_clientTableAdapter.LinkIdPrefix))
                        {
                            var collectedValues = sheet.GetCell(currentRow.RowIndex, i).GetCellsFromFormula();

                            if (collectedValues.Any())
                            {
                                foreach (var c in collectedValues)
                                    c.SetColumnIndex(config.IndexColumnRenreRioObjectId.Value);
                            }

                            foreach (var ct in collectedValues)
                            {
                                var val = ct.GetValue();
                                dependValues[attr.Id] =
                                    collectedValues.Where(c => !c.IsValueNullOrEmpty)
                                        .Select(c => c.GetValue().ToString());
                            }

                            if (dependValues.TryGetValue(attr.Id, out var dependIds))
                                parameters.Add(attr, string.Join(",", dependIds));
                        }
                        else
                        {
                            // Dictionary.Add throws if another column has already produced the
                            // same attribute key.
                            parameters.Add(attr, value);
                        }

                        break;
                }
            }

            // Values derived from parent rows are merged after the columns and replace any column
            // value for the same attribute.
            var dependentAttributes = GetDependentAttributes(template, rowsParentObjects);
            AddDependetAttributes(parameters, dependentAttributes);

            // A row that produced no parameters creates or updates nothing; a required attribute
            // with a null value aborts with an exception.
            if (parameters.Keys.Count < 1) return;
            foreach (var p in parameters)
                if (p.Key.IsRequired && p.Value == null)
                    throw new NullReferenceException($"The value of the variable {p.Key.Name} is null.");

            var values = GetValues(parameters).ToList();
            var baseObject = new RenreRio.Sync.Model.BaseObject(values, template);
            baseObject.AddBimElements(bimElementIds);

            // A new object is created immediately and its id is written to the row's id cell,
            // where later rows whose formulas point at this row read it. An existing object is
            // only queued for update when the row is editable.
            if (existingId < 1)
            {
                var cyraliaObjectId = CreateCyraliaObject(template, baseObject);
                baseObject.CyraliaObjectId = cyraliaObjectId;
                idCell.SetValue(cyraliaObjectId);
            }
            else
            {
                baseObject.CyraliaObjectId = existingId;
                if (currentRow.CanEdit) _clientTableAdapter.ClientObjectsToUpdate.Add(baseObject);
            }
        }

        /// <summary>
        /// Overwrites equal keys and adds new ones; a null argument leaves parameters unchanged.
        /// </summary>
        private void AddDependetAttributes(Dictionary<ICyraliaObjectAttribute, object> parameters,
            IDictionary<ICyraliaObjectAttribute, object> dependentAttributes)
        {
            if (parameters == null || dependentAttributes == null) return;

            foreach (var item in dependentAttributes)
            {
                if (parameters.ContainsKey(item.Key)) parameters[item.Key] = item.Value;
                else parameters.Add(item.Key, item.Value);
            }
        }

        private long CreateCyraliaObject(ICyraliaObjectTemplate template, IBaseObject baseObject)
        {
            return _cyraliaObjectCreator.Create(template, baseObject, true, true);
        }

        private ICyraliaObjectTemplate GetCyraliaObjectTemplate(IWorksheet sheet, int rowNumber, int columnNumber)
        {
            var typeName = GetTypeFullName(sheet, rowNumber, columnNumber);
            if (string.IsNullOrWhiteSpace(typeName)) return null;

            var template = GetObjectTemplate(typeName);
            return template;
        }

        /// <summary>
        /// Returns the trimmed text of the type-name cell, or an empty string when the cell is null
        /// or blank.
        /// </summary>
        private string GetTypeFullName(IWorksheet sheet, int rowNumber, int columnNumber)
        {
            var value = sheet.GetCell(rowNumber, columnNumber).GetValue();
            if (value == null) return string.Empty;

            var typeName = value.ToString().Trim();
            return string.IsNullOrWhiteSpace(typeName) ? string.Empty : typeName;
        }

        /// <summary>
        /// Parses the cell text as a long: "42" gives 42, and a null, blank or non-numeric value
        /// gives -1.
        /// </summary>
        private long GetExistingId(ICell cell)
        {
            var value = cell.GetValue();
            if (value == null) return -1;

            if (long.TryParse(value.ToString(), out long result))
                return result;

            return -1;
        }

        /// <summary>
        /// Splits on commas and trims each part, so " a, b " gives "a" and "b". Empty parts between
        /// commas are kept as empty strings, and null or blank input gives an empty sequence.
        /// </summary>
        private IEnumerable<string> GetBimElementIds(object value)
        {
            if (value == null) return Enumerable.Empty<string>();

            var ids = value.ToString();
            return string.IsNullOrWhiteSpace(ids)
                ? Enumerable.Empty<string>()
                : ids.Split(',').Select(p => p.Trim());
        }

        /// <summary>
        /// Yields values lazily and skips the two Revit known ids. For list-of-values attributes
        /// the cell text is looked up in attribute.ListOfValues and the matching id is used. Null
        /// text yields a null value, and text not found in the list yields nothing for that
        /// attribute. Other attributes pass the raw value through.
        /// </summary>
        private IEnumerable<IValue> GetValues(Dictionary<ICyraliaObjectAttribute, object> parameters)
        {
            foreach (ICyraliaObjectAttribute attribute in parameters.Keys)
            {
                var knownId = attribute.KnownId;

                if (knownId == RevitUniqueIdColumn || knownId == RevitExportIdColumn) continue;

                // формируем список значений свойств
                if (attribute.DataType == ValueType.ListOfValues)
                {
                    var dataTypeName = parameters[attribute]?.ToString();
                    if (dataTypeName == null)
                    {
                        yield return Value.Create(knownId, null, knownId, !attribute.IsRequired, attribute.DataType);
                    }
                    else if (attribute.ListOfValues.TryGetValue(dataTypeName, out string dataTypeId))
                    {
                        yield return Value.Create(knownId, dataTypeId, knownId, !attribute.IsRequired,
                            attribute.DataType);
                    }
                }
                else
                    yield return Value.Create(knownId, parameters[attribute], knownId, !attribute.IsRequired,
                        attribute.DataType);
            }
        }

        /// <summary>
        /// For each parent row, finds the attributes of the current template whose related type is
        /// the parent row's type and fills them from the parent's object-id cell. Empty id cells,
        /// and parents without a type or a template, are skipped. The first parent to fill an
        /// attribute keeps it.
        /// </summary>
        private IDictionary<ICyraliaObjectAttribute, object> GetDependentAttributes(ICyraliaObjectTemplate template,
            IEnumerable<IRow> rowsParentObjects)
        {
            var attributes = new Dictionary<ICyraliaObjectAttribute, object>();
            foreach (var row in rowsParentObjects)
            {
                var config = row.Worksheet.TableConfiguration;

                // Parent sheets must configure both columns, otherwise .Value throws
                // InvalidOperationException.
                int typeNameColumnIndex = config.TypeNameIndexColumn.Value;

                int valueColumnIndex = config.IndexColumnRenreRioObjectId.Value;
                var typeFullName = GetTypeFullName(row.Worksheet, row.RowIndex, typeNameColumnIndex);

                if (string.IsNullOrWhiteSpace(typeFullName))
                    continue;

                var dependentCyraliaObjectTemplate = GetObjectTemplate(typeFullName);
                if (dependentCyraliaObjectTemplate == null) continue;

                var attrs = template.GetCyraliaAttributesByRelatedTypeId(dependentCyraliaObjectTemplate.ObjectType.Id);

                foreach (var attr in attrs)
                {
                    var cell = row.Worksheet.GetCell(row.RowIndex, valueColumnIndex);
                    if (!cell.IsValueNullOrEmpty && !attributes.ContainsKey(attr))
                        attributes.Add(attr, cell.GetValue());
                }
            }

            return attributes;
        }

        private ICyraliaObjectTemplate GetObjectTemplate(string typeFullName)
        {
            if (_templates.TryGetValue(typeFullName, out ICyraliaObjectTemplate template)) return template;

            template = _cyraliaObjectTemplateBuilder.Build(typeFullName);

            if (!_templates.ContainsKey(typeFullName))
                _templates.Add(typeFullName, template);

            return template;
        }
    }
}
