/*
 * Fills in LpSpecializationRecordId on every equipment type of the current client building by
 * matching its dot-separated classification code against the specialization dictionary keys. Start
 * rejects a null or empty dictionary, then finds the largest segment count of any key and uses it
 * as the starting depth. For each type the lookup uses the first depth segments of the code. On a
 * miss it retries with one segment fewer, until depth reaches zero.
 */
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class SetSpecializationRecordIdsOperation : BaseSyncOperation
    {
        private readonly IClientBuildingAdapter _clientBuildingAdapter;
        private readonly IRenreRioBuildingAdapter _lpBuildingAdapter;

        public SetSpecializationRecordIdsOperation(
            IClientBuildingAdapter clientBuildingAdapter,
            IRenreRioBuildingAdapter lpBuildingAdapter)
        {
            _clientBuildingAdapter = clientBuildingAdapter;
            _lpBuildingAdapter = lpBuildingAdapter;
            DisplayName = "Set specialization ids";
        }

        protected override void Start()
        {
            var specialization = _lpBuildingAdapter.CurrentBuilding.Specializations?.GetAllRecords()?.FirstOrDefault();
            if (specialization == null)
            {
                Messages.Add(new SyncMessage("Specialisation dictionary is null or empty", string.Empty, SyncMessageLevel.Error));
                return;
            }

            // Starting at 1 means keys without dots still give depth 1; for example, keys A, A.B
            // and A.B.C give depth 3.
            var depth = 1;
            foreach (var record in _lpBuildingAdapter.CurrentBuilding.Specializations.GetAllRecords())
            {
                var level = record.Key.Split('.').Length;
                if (depth < level) depth = level;
            }

            foreach (var equipmentType in _clientBuildingAdapter.CurrentBuilding.EquipmentTypes)
            {
                SetSpecializationRecordId(equipmentType, depth, _lpBuildingAdapter.CurrentBuilding.Specializations);
            }
        }

        private void SetSpecializationRecordId(Model.EquipmentType equipmentType, int depth, LpDictionary<Specialization> specializationDictionary)
        {
            var classificationCode = equipmentType.CodeByClassification;

            // Null or whitespace-only codes are reported without any lookup.
            if (string.IsNullOrWhiteSpace(classificationCode?.Trim()))
            {
                Messages.Add(new SyncMessage(
                    "Classification code is empty",
                    $"Type: {equipmentType.Name}, ID: {equipmentType.Id}", 
                    SyncMessageLevel.Error));
                return;
            }

            // The recursion ends here: a depth of zero means every shorter prefix has already
            // missed.
            if (depth < 1)
            {
                Messages.Add(new SyncMessage(
                    "Spetsialization record not found in the dictionary",
                    $"Type: {equipmentType.Name}, ID: {equipmentType.Id}, classification code: {classificationCode}",
                    SyncMessageLevel.Error));
                return;
            }

            var classificationCodeParts = classificationCode.Split('.');

            var key = string.Empty;

            // The loop also stops at the end of the code, so a code shorter than depth yields the
            // whole code. With code A.B.X.Y and depth 3, the key is A.B.X. before trimming.
            for (var i = 0; i < depth && i < classificationCodeParts.Length; i++)
            {
                key = key + classificationCodeParts[i] + '.';
            }

            // Trim removes the trailing dot added by the loop, and any leading dots as well.
            var specialization = specializationDictionary[key.Trim('.')];

            if (specialization != null)
                equipmentType.LpSpecializationRecordId = specialization.Id;
            else
                SetSpecializationRecordId(equipmentType, --depth, specializationDictionary);
        }
    }
}
