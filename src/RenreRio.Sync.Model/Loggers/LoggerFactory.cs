/*
 * Sets up NLog from Nlog.config in the application base directory and hands out SDK loggers named
 * after a type.
 */
using ILogger = RenreRio.Plugin.Sdk.Abstract.Loggers.ILogger;
using ILoggerFactory = RenreRio.Plugin.Sdk.Abstract.Loggers.ILoggerFactory;

namespace RenreRio.Sync.Model.Loggers
{
    public class LoggerFactory : ILoggerFactory
    {
        /// <summary>
        /// Creates the temp cyralia folder before loading the configuration; assigning
        /// LogManager.Configuration replaces the process-wide NLog setup on each construction.
        /// </summary>
        public LoggerFactory()
        {
            CreateFolder();
            NLog.LogManager.Configuration = new NLog.Config.XmlLoggingConfiguration(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Nlog.config"));
        }

        public ILogger CreateLogger<T>()
        {
            // Uses the type's short name, e.g. CreateLogger<Foo>() gives logger "Foo".
            var logger = NLog.LogManager.GetLogger(typeof(T).Name);
            return new Logger(logger);
        }

        private static void CreateFolder()
        {
            if (!System.IO.Directory.Exists(System.IO.Path.GetTempPath() + "/cyralia"))
                System.IO.Directory.CreateDirectory(System.IO.Path.GetTempPath() + "/cyralia");
        }
    }
}
