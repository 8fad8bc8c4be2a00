/*
 * Factory that creates a logger keyed by the type argument T.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Loggers
{
    public interface ILoggerFactory
    {
        ILogger CreateLogger<T>();
    }
}
