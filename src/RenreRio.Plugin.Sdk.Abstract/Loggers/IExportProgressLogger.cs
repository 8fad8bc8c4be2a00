/*
 * Reports plain messages and current/max progress counts, with an optional process name.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Loggers
{
    public interface IExportProgressLogger
    {
        void Message(string message);

        void ProgressBarLogger(int currentCount, int maxCount, string proccesName = null);
    }
}
