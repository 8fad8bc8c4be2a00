namespace RenreRio.Plugin.Sdk.Abstract.UI
{
    /// <summary>
    /// The nullable result lets the window report no decision as well as yes or no.
    /// </summary>
    public interface IWindow
    {
        /// <summary>
        /// Отображение окна
        /// </summary>
        /// <returns></returns>
        bool? ShowDialog();
    }
}
