using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model
{
    [DataContract]
    public class Bim:BuildingElement, IBim
    {
        /// <summary>
        /// Throws KeyNotFoundException when the Building entry is missing, as with the template
        /// constructor, which seeds no defaults.
        /// </summary>
        public long LpBuildingId { get => _values[_knownIds.Building].ValueAsLong().Value;  set => _values[_knownIds.Building].Set(value); }
        public string ModelPath { get; set; }
        public string ExportFileName { get; set; }

        /// <summary>
        /// Used to get model name for ClientBuildingBilder. Creates unique name for temp folder. 
        /// </summary>
        public string ModelFileNameWithoutExtension => Path.GetFileNameWithoutExtension(ModelPath);

        /// <summary>
        /// Check if BIM file is root and is not linked
        /// </summary>
        public bool IsRoot => ParentModel == null;

        /// <summary>
        /// Used by BimClient to detect if BIM was openned with sheets or 3D view
        /// </summary>
        public bool HasSheets { get; set; }
        
        /// <summary>
        /// Yields null when Parent is not a Bim, which makes IsRoot true.
        /// </summary>
        public IBim ParentModel { get=> Parent as Bim; set=> Parent = value; }

        public List<IBim> LinkedModels { get; set; }
        public IRootBimNode RootBimNode { get; set; }

        public Bim(List<IValue> values = null)
        {
            // Defaults are seeded before the supplied values, so matching values update them in
            // place instead of being added. The base constructors have already seeded their own
            // entries.
            SetDefaultValues();
            SetValues(values);
            CyraliaCategoryName = _lpMetadata.BuildingFields.BimCategoryName;
            CyraliaTypeName = _lpMetadata.BuildingFields.BimTypeName;
            LinkedModels = new List<IBim>();
        }

        public Bim(List<IValue> values, ICyraliaObjectTemplate template) : base(values, template)
        {
            CyraliaCategoryName = template.ObjectType.CategoryName;
            CyraliaTypeName = template.ObjectType.Name;
            LinkedModels = new List<IBim>();

        }


        
        private void SetDefaultValues()
        {
            var x = new List<IValue>
            {
                //For using with BIM
                Value.CreateDefault("RenreRio Building id",0L,_knownIds.Building, default(ValueType))
            };

            x.ForEach(i => _values.Add(i.Name, i));
        }
    }
}
