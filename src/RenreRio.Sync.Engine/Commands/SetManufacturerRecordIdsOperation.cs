/*
 * Fills in LpManufacturerRecordId on every equipment type of the current client building by
 * looking up its ManufacturerName in the manufacturers dictionary of the other building adapter.
 * Start first checks that the dictionary exists and holds at least one record, adding a single
 * error and stopping otherwise. Each type is then handled on its own, so one type's failure only
 * adds an error message and does not stop the rest.
 */
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class SetManufacturerRecordIdsOperation : BaseSyncOperation
    {
        private readonly IClientBuildingAdapter _clientBuildingAdapter;
        private readonly IRenreRioBuildingAdapter _lpBuildingAdapter;

        public SetManufacturerRecordIdsOperation(
            IClientBuildingAdapter clientBuildingAdapter,
            IRenreRioBuildingAdapter lpBuildingAdapter)
        {
            _clientBuildingAdapter = clientBuildingAdapter;
            _lpBuildingAdapter = lpBuildingAdapter;
            DisplayName = "Set manufacturer record ids";
        }

        protected override void Start()
        {
            // The null-conditional chain turns a missing dictionary or a null record list into a
            // null result, handled the same as an empty dictionary.
            var manufacturer =  _lpBuildingAdapter.CurrentBuilding.Manufacturers?.GetAllRecords()?.FirstOrDefault();
            if (manufacturer == null)
            {
                Messages.Add(new SyncMessage("Manufacturers dictionary is null or empty", string.Empty, SyncMessageLevel.Error));
                return;
            }

            foreach (var equipmentType in _clientBuildingAdapter.CurrentBuilding.EquipmentTypes)
            {
                SetManufacturerRecordId(equipmentType, _lpBuildingAdapter.CurrentBuilding.Manufacturers);
            }
        }

        private void SetManufacturerRecordId(Model.EquipmentType equipmentType, LpDictionary<Manufacturer> manufacturers)
        {
            var manufacturerName = equipmentType.ManufacturerName;

            // Blank or whitespace-only names are reported with the type's name and id and are
            // never looked up.
            if (string.IsNullOrWhiteSpace(manufacturerName))
            {
                Messages.Add(new SyncMessage(
                    "Manufacturer name is empty",
                    $"Type: {equipmentType.Name}, ID: {equipmentType.Id}", 
                    SyncMessageLevel.Error));
                return;
            }

            // The lookup is by name, and a null result counts as not found. In that case the type
            // keeps whatever record id it already had.
            var manufacturer = manufacturers[manufacturerName];

            if (manufacturer != null)
                equipmentType.LpManufacturerRecordId = manufacturer.Id;
            else
                Messages.Add(new SyncMessage(
                    "Manufacturer record not found in the dictionary",
                    $"Type: {equipmentType.Name}, ID: {equipmentType.Id}, manufacturer name: {manufacturerName}",
                    SyncMessageLevel.Error));
        }
    }
}
