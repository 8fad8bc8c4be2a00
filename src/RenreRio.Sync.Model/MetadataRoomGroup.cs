/*
 * Adds one setting to the base metadata: a building link whose key is the building known id, with
 * a default of 0L stored under the name "RenreRio Building id"; the constructor appends both once
 * the base entries exist.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Value;
using Value = RenreRio.Sync.Model.Value;

namespace RenreRio.Sync.Model;

public sealed class MetadataRoomGroup : MetadataBase
{
    public string LpBuildingId { get; private set; }

    public MetadataRoomGroup()
    {
        SetKeys();
        SetDefaultValues();
    }

    protected override void SetKeys()
    {
        _keys.AddRange(new List<string>
            {
                (LpBuildingId = _knownIds.Building),
            }
        );
    }

    protected override void SetDefaultValues()
    {
        new List<IValue>
            {
                Value.CreateDefault("RenreRio Building id", 0L, _knownIds.Building),
            }
            .ForEach(x => _defaultValues.Add(x.Name, x));
    }
}
