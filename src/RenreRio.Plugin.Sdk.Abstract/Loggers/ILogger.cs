/*
 * Logging contract with error, trace and warning message methods.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Loggers
{
    public interface ILogger
    {
        void LogError(string message);
        void LogTrace(string message);
        void LogWarn(string message);
    }
}
