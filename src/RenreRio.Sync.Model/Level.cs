/*
 * Building level holding its rooms and a building-id relation value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Sync.Model
{
    [DataContract]
    public class Level : BuildingElement
    {
        public List<Room> Rooms { get; }
        public long LpBuildingId { get => _values[_knownIds.Building].ValueAsLong().Value;  set => _values[_knownIds.Building].Set(value); }
        

        public Level(List<IValue> values = null)
        {
            // The base constructors run first and add their own defaults. This adds the
            // building-id entry, and the supplied values are then merged over all of them.
            SetDefaultValues();
            SetValues(values);
            CyraliaCategoryName = _lpMetadata.BuildingFields.BuildingCategoryName;
            CyraliaTypeName = _lpMetadata.BuildingFields.LevelsTypeName;

            // Created once; the property is get-only, so callers add rooms to this list.
            Rooms = new List<Room>();
        }

        /// <summary>
        /// Private, so it does not replace BaseObject's method of the same name; each class adds
        /// its own entries.
        /// </summary>
        private void SetDefaultValues()
        {
            var x = new List<IValue>
            {
                //For using with BIM
                Value.Create("RenreRio Building id",0L,_knownIds.Building, true,ValueType.Relation,0)
            };

            x.ForEach(i => _values.Add(i.Name, i));
        }
    }
}
