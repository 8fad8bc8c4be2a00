/*
 * Extends the base metadata with room settings. After the base constructor has filled the shared
 * keys and defaults, this constructor appends the room key strings taken from the known-id set and
 * adds typed room defaults.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Value;
using Value = RenreRio.Sync.Model.Value;

namespace RenreRio.Sync.Model;

public sealed class MetadataRoom : MetadataBase
{
    public string RoomName { get; set; }
    public string ProjectId { get; set; }
    public string Number;
    public string Function;
    public string LpGroupFunctionId;
    public string LpBuildingLevelId { get; set; }
    public string Area;
    public string Volume { get; set; }
    public string TemperatureRegime;
    public string FloorFinishing;
    public string WallFinishing { get; set; }
    public string CeilingFinishing;
    public string CeilingHeight;

    /// <summary>
    /// Both calls rely on _keys and _defaultValues already existing from the base constructor;
    /// calling SetDefaultValues a second time would throw, since Dictionary.Add rejects names
    /// already present.
    /// </summary>
    public MetadataRoom()
    {
        SetKeys();
        SetDefaultValues();
    }

    /// <summary>
    /// Each field or property is set to its known-id string and that string is appended to _keys,
    /// so the keys added here are known ids rather than the plain names the base class uses.
    /// </summary>
    protected override void SetKeys()
    {
        _keys.AddRange(new List<string>
            {
                (RoomName = _knownIds.RoomName),
                (ProjectId = _knownIds.RoomProject),
                (Number = _knownIds.RoomNumber),
                (Function = _knownIds.RoomFunctionAsString),
                (Area = _knownIds.RoomArea),
                (Volume = _knownIds.RoomVolume),
                (TemperatureRegime = _knownIds.RoomTemperatureRegime),
                (FloorFinishing = _knownIds.RoomFloorFinishing),
                (CeilingFinishing = _knownIds.RoomCeilingFinishing),
                (WallFinishing = _knownIds.RoomWallFinishing),
                (CeilingHeight = _knownIds.RoomCeilingHeight),
                (LpGroupFunctionId = _knownIds.RoomFunctionAsLink),
                (LpBuildingLevelId = _knownIds.RoomLevelAsLink),
            });
    }

    protected override void SetDefaultValues()
    {
        // Defaults are stored under the first argument, such as "RoomName" or "Room function id",
        // not under the known-id strings that SetKeys adds; numeric defaults are 0L for links and
        // ids and 0.0 for area, volume and ceiling height.
        new List<IValue>
            {
                Value.CreateDefault("RoomName", string.Empty, _knownIds.RoomName),
                Value.CreateDefault("ProjectId", 0L, _knownIds.RoomProject),
                Value.CreateDefault("Number", string.Empty, _knownIds.RoomNumber),
                Value.CreateDefault("Function", string.Empty, _knownIds.RoomFunctionAsString),
                Value.CreateDefault("Room function id", 0L, _knownIds.RoomFunctionAsLink),
                Value.CreateDefault("Building level id", 0L, _knownIds.RoomLevelAsLink),
                Value.CreateDefault("Area", 0.0, _knownIds.RoomArea),
                Value.CreateDefault("Volume", 0.0, _knownIds.RoomVolume),
                Value.CreateDefault("TemperatureRegime", string.Empty, _knownIds.RoomTemperatureRegime),
                Value.CreateDefault("FloorFinishing", string.Empty, _knownIds.RoomFloorFinishing),
                Value.CreateDefault("WallFinishing", string.Empty, _knownIds.RoomWallFinishing),
                Value.CreateDefault("CeilingFinishing", string.Empty, _knownIds.RoomCeilingFinishing),
                Value.CreateDefault("CeilingHeight", 0.0, _knownIds.RoomCeilingHeight)
            }
            .ForEach(x => _defaultValues.Add(x.Name, x));
    }   
}
