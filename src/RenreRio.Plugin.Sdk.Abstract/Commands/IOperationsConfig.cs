namespace RenreRio.Plugin.Sdk.Abstract.Commands
{
    public interface IOperationsConfig
    {
        bool СanEditRenreRioObjects { get; }
        /// <summary>
        /// Изменяются ли объекты Cyralia у которых были ветки изменены
        /// </summary>
        bool СanUpdateRenreRioBimElementsLinks { get; }

        void SetEditRenreRioObjectState();

        void SetUpdateRenreRioBimElementsLinksState(bool state);
    }
}
