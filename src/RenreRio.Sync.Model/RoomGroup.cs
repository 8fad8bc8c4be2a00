/*
 * Groups rooms under one building and checks its values against the room-group metadata right
 * after they are set. The room list starts empty, and the LpBuildingId setter writes back into the
 * stored value.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Sync.Model
{
	public class RoomGroup : BaseObject
	{

		/// <summary>
		/// The field is read-only, but the list is not, so callers add rooms to it directly.
		/// </summary>
		public readonly List<Room> Rooms;
        private MetadataRoomGroup _metaData;

	    public long LpBuildingId
	    {
	        get => _values[_metaData.LpBuildingId].ValueAsLong().Value;
            set => _values[_metaData.LpBuildingId].Set(value);
        }

        public RoomGroup(List<IValue> values)
		{
		    Rooms = new List<Room>();
            _metaData = new MetadataRoomGroup();
		    SetValues(values);
            _metaData.ValidateKeys(_values);
		}

	
	}
}
