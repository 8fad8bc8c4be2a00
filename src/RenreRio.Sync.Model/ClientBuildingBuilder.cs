/*
 * Fixed build sequence for a Building, where each step is supplied by a subclass and all steps
 * share the one _building field.
 */
namespace RenreRio.Sync.Model
{
    public abstract partial class ClientBuildingBuilder : IClientBuildingBuilder
    {
        #region Protected and private fields

        /// <summary>
        /// Build returns whatever this holds after the last step, so a step, normally
        /// CreateBlankBuilding, has to assign it.
        /// </summary>
        protected Building _building;

        #endregion
        #region Public methdos

        /// <summary>
        /// This method invokes set of methods in right sequence.
        /// </summary>
        /// <returns>Created building</returns>
        public Building Build()
        {
            // The order matters: rooms and levels must both be loaded before rooms are attached to
            // levels, and equipment is looked up in rooms only after they are attached.
            CreateBlankBuilding();
            LoadRooms();
            LoadLevels();
            AddRoomsToLevels();
            LoadEquipmentTypes();
            FindEquipmentInstancesInRooms();

            return _building;
        }

        #endregion

        protected abstract void CreateBlankBuilding();
        protected abstract void LoadRooms();
        protected abstract void LoadLevels();
        protected abstract void AddRoomsToLevels();
        protected abstract void LoadEquipmentTypes();
        protected abstract void FindEquipmentInstancesInRooms();
    }
}
