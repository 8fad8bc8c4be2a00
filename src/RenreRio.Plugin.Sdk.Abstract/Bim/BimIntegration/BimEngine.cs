namespace RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration
{
    /// <summary>
    /// Движки (способ хранения и отображения отдельными BIM-элементами) 3D-модели
    /// </summary>
    public enum BimEngine
    {
        /// <summary>
        /// Не определен
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// Облако Autodesk Forge
        /// </summary>
        AutodeskForge = 0,

        /// <summary>
        /// Локальный
        /// </summary>
        RenreRioLocal = 1
    }
}
