/*
 * Adapts an NLog logger to the SDK ILogger, mapping each of the three methods to one NLog level:
 * Trace, Warn or Error.
 */
using NLog;
using ILogger = RenreRio.Plugin.Sdk.Abstract.Loggers.ILogger;

namespace RenreRio.Sync.Model.Loggers
{
    public class Logger : ILogger
    {
        private readonly NLog.Logger _logger;

        /// <summary>
        /// The given logger is used as is by all three methods.
        /// </summary>
        public Logger(NLog.Logger logger)
        {
            _logger = logger;
        }

        public void LogTrace(string message)
        {
            _logger.Log(LogLevel.Trace, message);
        }

        public void LogWarn(string message)
        {
            _logger.Log(LogLevel.Warn, message);
        }

        public void LogError(string message)
        {
            _logger.Log(LogLevel.Error, message);
        }
    }
}
