using RenreRio.Plugin.Sdk.Abstract.Commands;

namespace RenreRio.Sync.Engine.Commands
{
    /// <summary>
    /// Режим работы с таблицей: экспорт (создание и изменение объектов) или обновление привязок к BIM (только существующие объекты)
    /// </summary>
    public class OperationsConfig : IOperationsConfig
    {
        public bool СanEditRenreRioObjects { get; private set; }

        public bool СanUpdateRenreRioBimElementsLinks { get; private set; }

        public void SetEditRenreRioObjectState()
        {
            СanEditRenreRioObjects = true;
            СanUpdateRenreRioBimElementsLinks = false;
        }

        public void SetUpdateRenreRioBimElementsLinksState(bool state)
        {
            СanUpdateRenreRioBimElementsLinks = state;
            if (state) СanEditRenreRioObjects = true;
        }
    }
}
