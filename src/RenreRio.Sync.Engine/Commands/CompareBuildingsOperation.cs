/*
 * Collects the building elements of six kinds from the client building and from the RenreRio
 * building, each keyed by its sync id. Both dictionaries then go to the comparer, client side
 * first. Elements of any other kind are left out of the comparison.
 */
using System;
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CompareBuildingsOperation : BaseSyncOperation
    {
        private readonly IClientBuildingAdapter _clientBuildingAdapter;
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly IObjectsComparer _comparer;
        /// <summary>
        /// The element kinds included in the comparison. The filter only checks whether a type is
        /// in this array, so the order of the entries has no effect.
        /// </summary>
        private readonly Type[] _typesQueue;

        public CompareBuildingsOperation(IClientBuildingAdapter clientBuildingAdapter,
            IRenreRioBuildingAdapter renreRioBuildingAdapter, IObjectsComparer comparer)
        {
            _clientBuildingAdapter = clientBuildingAdapter;
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _comparer = comparer;
            _typesQueue = new[]
            {
                typeof(Building), typeof(Level), typeof(RoomGroup), typeof(Room), typeof(EquipmentType),
                typeof(EquipmentInstance)
            };
        }

        protected override void Start()
        {
            var dictionaryClient = GetBuildingElementsToCompare(_clientBuildingAdapter.CurrentBuilding, _typesQueue);
            var dictionaryLm = GetBuildingElementsToCompare(_renreRioBuildingAdapter.CurrentBuilding, _typesQueue);
            // The comparer receives the client dictionary first and the RenreRio dictionary
            // second, and its result is not read here.
            _comparer.Compare(dictionaryClient, dictionaryLm);
        }

        private Dictionary<string, IBaseObject> GetBuildingElementsToCompare(Building building,
            ICollection<Type> typesToUpdate)
        {
            var dict = new Dictionary<string, IBaseObject>();
            foreach (var pair in building.SyncIdToBuildingElement)
            {
                switch (pair.Value)
                {
                    // These are stacked cases with guards: an element is kept when its runtime
                    // type matches a case and that type is in typesToUpdate. With the full queue a
                    // Room is kept, while an element of an unlisted kind falls to default and is
                    // skipped.
                    case Building _ when typesToUpdate.Contains(typeof(Building)):
                    case Level _ when typesToUpdate.Contains(typeof(Level)):
                    case RoomGroup _ when typesToUpdate.Contains(typeof(RoomGroup)):
                    case Room _ when typesToUpdate.Contains(typeof(Room)):
                    case EquipmentType _ when typesToUpdate.Contains(typeof(EquipmentType)):
                    case EquipmentInstance _ when typesToUpdate.Contains(typeof(EquipmentInstance)):
                        dict.Add(pair.Key, pair.Value);
                        break;
                    default:
                        continue;
                }
            }

            return dict;
        }
    }
}
