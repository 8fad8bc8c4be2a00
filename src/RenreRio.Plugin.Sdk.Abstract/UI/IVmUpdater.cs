namespace RenreRio.Plugin.Sdk.Abstract.UI
{
    /// <summary>
    /// Обновление ViewModel
    /// </summary>
    public interface IVmUpdater
    {
        /// <summary>
        /// Обновление всей ViewModel
        /// </summary>
        void Update();
    }
}
