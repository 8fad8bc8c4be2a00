/*
 * Application contract exposing its brand settings and application name.
 */
namespace RenreRio.Plugin.Sdk.Abstract
{
    /// <summary>
    /// Интерфейс m'таблицы
    /// </summary>
    public interface IApplication
    {
        IBrand Brand { get; }

        string ApplicationName { get; }
    }
}
