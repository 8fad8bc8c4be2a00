/*
 * Writes progress text to the client table adapter's message display and prefixes each line with a
 * process name. The name starts as "Export to" plus the application's brand name. It is replaced
 * whenever ProgressBarLogger receives one, so later Message calls reuse the latest name.
 */
using System;
using System.Text;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Loggers;
using RenreRio.Plugin.Sdk.Abstract.Tables;

namespace RenreRio.Sync.Engine.Tables
{
    public class ExportProgressLogger : IExportProgressLogger
    {
        private readonly IClientTableAdapter _clientTableAdapter;
        private readonly IApplication _application;

        private string _proccesName;

        readonly char _blockDone = '■';
        readonly char _blockEmpty = '☐';
        private readonly int _lenghtProgressBar = 10;

        public ExportProgressLogger(IClientTableAdapter clientTableAdapter, IApplication application)
        {
            _clientTableAdapter = clientTableAdapter;
            _application = application;
            _proccesName = $"Export to {_application.Brand.Name}";
        }

        public void ProgressBarLogger(int currentCount, int maxCount, string proccesName = null)
        {
            if (proccesName != null) _proccesName = proccesName;
            var logProgressBar = GeneratProgressBar(currentCount, maxCount);
            _clientTableAdapter.DisplayMessage(logProgressBar);
        }

        public void Message(string message)
        {
            _clientTableAdapter.DisplayMessage(_proccesName + ": " + message);
        }


        /// <summary>
        /// Draws a ten-block bar and rounds the filled part up: 3 of 8 gives 0.375 × 10 = 3.75, so
        /// 4 filled and 6 empty blocks. A currentCount above maxNumber makes emptyBlocks negative,
        /// which StringBuilder.Append rejects with an exception.
        /// </summary>
        private string GeneratProgressBar(int currentCount, int maxNumber)
        {
            var persent = (double) currentCount / maxNumber;
            var doneBlocks = (int) Math.Ceiling(_lenghtProgressBar * persent);
            var emptyBlocks = _lenghtProgressBar - doneBlocks;

            return new StringBuilder()
                .Append(_proccesName)
                .Append(": ")
                .Append(_blockDone, doneBlocks)
                .Append(_blockEmpty, emptyBlocks)
                .ToString();
        }
    }
}
