namespace RenreRio.Sync.Adapters
{
    /// <summary>
    /// Построитель здания
    /// </summary>
    public interface ILpBuildingBuilder
    {
        /// <summary>
        /// БД LP получает setting-значения из exchange-app-settings.json (settings-yaml)
        /// </summary>
        void LoadBuilding();

        /// <summary>
        /// БД LP загружает здание по-указанному id-шнику
        /// БД LP получает setting-значения из exchange-app-settings.json (settings-yaml)
        /// </summary>
        /// <param name="buildingId">id-шник здания</param>
        void LoadBuilding(long buildingId);

        /// <summary>
        /// Строитель грузит этажи из БД LP.
        /// </summary>
        void LoadLevels();

        /// <summary>
        /// Строитель грузит модели здания из БД LP.
        /// </summary>
        void LoadBuildingModels();

        /// <summary>
        /// Строитель грузит комнаты из БД LP.
        /// </summary>
        void LoadRooms();

        /// <summary>
        /// Строитель грузит экземпляры оборудования из БД LP.
        /// </summary>
        void LoadEquipmentInstancesInRooms();

        /// <summary>
        /// Строитель грузит экземпляры оборудования (которые размешены в групповых экземпляром) из БД LP.
        /// </summary>
        void LoadEquipmentInstancesOutside();

        /// <summary>
        /// Строитель грузит группы комнат из БД LP.
        /// </summary>
        void LoadRoomGroups();

        /// <summary>
        /// Строитель грузит типы оборудования из БД LP.
        /// </summary>
        void LoadEquipmentTypes();

        /// <summary>
        /// Строитель грузит специализации из БД LP.
        /// </summary>
        void LoadSpecializations();

        /// <summary>
        /// Строитель грузит производителей из БД LP.
        /// </summary>
        void LoadManufacturers();
    }
}
