using RenreRio.Plugin.Sdk.Abstract.Commands;

namespace RenreRio.Sync.Engine.Commands
{
    /// <summary>
    /// Режим работы с таблицей: экспорт (создание и изменение объектов) или обновление привязок к BIM (только существующие объекты)
    /// </summary>
    public class OperationsConfig : IOperationsConfig
    {
        public bool CanEditRenreRioObjects { get; private set; }

        public bool CanUpdateRenreRioBimElementsLinks { get; private set; }

        /// <summary>
        /// Edit mode always turns BIM link updates off.
        /// </summary>
        public void SetEditRenreRioObjectState()
        {
            CanEditRenreRioObjects = true;
            CanUpdateRenreRioBimElementsLinks = false;
        }

        /// <summary>
        /// True turns on both link updates and editing. False turns off link updates only and
        /// leaves editing as it was.
        /// </summary>
        public void SetUpdateRenreRioBimElementsLinksState(bool state)
        {
            CanUpdateRenreRioBimElementsLinks = state;
            if (state) CanEditRenreRioObjects = true;
        }
    }
}
