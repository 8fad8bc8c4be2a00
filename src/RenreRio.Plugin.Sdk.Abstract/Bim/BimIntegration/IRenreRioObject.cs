namespace RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration
{
    /// <summary>
    /// Интерфейс RenreRio объекта создаваемого с помощью Revit-плагина
    /// </summary>
    public interface IRenreRioObject
    {
        /// <summary>
        /// Имя объекта
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Адрес объекта
        /// </summary>
        string ObjectUrl { get; set; }

        /// <summary>
        /// Id объекта в RenreRio
        /// </summary>
        long Id { get; set; }
    }
}
