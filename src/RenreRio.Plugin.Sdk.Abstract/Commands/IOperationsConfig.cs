namespace RenreRio.Plugin.Sdk.Abstract.Commands
{
    /// <summary>
    /// The flags have no setters here, so they can only be changed through the two Set methods.
    /// </summary>
    public interface IOperationsConfig
    {
        bool CanEditRenreRioObjects { get; }
        /// <summary>
        /// Изменяются ли объекты Cyralia у которых были ветки изменены
        /// </summary>
        bool CanUpdateRenreRioBimElementsLinks { get; }

        void SetEditRenreRioObjectState();

        void SetUpdateRenreRioBimElementsLinksState(bool state);
    }
}
