using System.Collections.Generic;
using System.Runtime.Serialization;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Sync.Model
{
    /// <summary>
    /// Templates of this element will be shown in the Tree.
    /// </summary>
    [DataContract]
    public class BuildingElement : BaseObject
    {
        /// <summary>
        /// Revit id. Each building element from Revit has revit id by itself.
        /// Also, this property is required in child classes. All building element from Revit has it ours.
        /// We need this property to prevent create 2 identical objects in RenreRio account. It may be when we use uniqueId. 
        /// In such cases we set revitid to them and one of unique id only. Then, next we will use Revit id to find and compare objects.
        /// </summary>
        public long RevitId
        {
            // These accessors throw KeyNotFoundException when the entry is absent, as for objects
            // built with the template constructor unless the values include it. A null id throws
            // on .Value.
            get => _values[_knownIds.BuildingElementRevitId].ValueAsLong().Value;
            set => _values[_knownIds.BuildingElementRevitId].Set(value);
        }

        /// <summary>
        /// All building element from Revit has it by itself
        /// </summary>
        public string RevitUniqueId { get => _values[_knownIds.BuildingElementRevitUniqueId].ValueAsString(); set => _values[_knownIds.BuildingElementRevitUniqueId].Set(value); }

        
        public string RevitExportId
        {
            get => _values[_knownIds.BuildingElementRevitExportId].ValueAsString();
            set => _values[_knownIds.BuildingElementRevitExportId].Set(value);
        }

       

        /// <summary>
        /// Runs after the parameterless BaseObject constructor. Add throws on a name already
        /// present, so these entries must go in before any supplied values are merged.
        /// </summary>
        protected BuildingElement()
        {
            var x = new List<IValue>
            {
                //For using with BIM
                new Value("Revit id",0L, true, _knownIds.BuildingElementRevitId, ValueType.Int),

                //For using with BIM
                new Value("Revit unique id",string.Empty, true, _knownIds.BuildingElementRevitUniqueId, ValueType.String),

                //For using with BIM 
                new Value("Revit export id", string.Empty,true , _knownIds.BuildingElementRevitExportId, ValueType.String)
            };

            x.ForEach(i => _values.Add(i.Name, i));
        }

        protected BuildingElement(List<IValue> values, ICyraliaObjectTemplate template) : base(values, template)
        { }
    }
}
