/*
 * Turns an ISyncMessage into display values by copying its text, formatting its timestamp and
 * choosing a text colour from its level, all once at construction.
 */
using System.Globalization;
using System.Windows.Media;
using RenreRio.Plugin.Sdk.Abstract;

namespace RenreRio.Sync.UI
{
    public class SyncMessageViewModel
    {
        private readonly ISyncMessage _syncMessage;
        public string Message { get; }
        public string Details { get; }
        public string Time { get; }
        public SolidColorBrush Foreground { get; private set; }

        public SyncMessageViewModel(ISyncMessage syncMessage)
        {
            _syncMessage = syncMessage;
            Message = syncMessage.Message;
            Details = syncMessage.DetailMessage;
            // Converted to local time and formatted with the culture current at construction, so a
            // later culture change does not update the shown text.
            Time = syncMessage.TimeStamp.ToLocalTime().ToString(CultureInfo.CurrentCulture);

            SetColor();
        }

        private void SetColor()
        {
            // A level other than these three leaves Foreground null, so no brush is supplied to
            // the view.
            switch (_syncMessage.Level)
            {
                case SyncMessageLevel.Info:
                    Foreground = Brushes.Black;
                    break;
                case SyncMessageLevel.Warning:
                    Foreground = Brushes.DarkOrange;
                    break;
                case SyncMessageLevel.Error:
                    Foreground = Brushes.Red;
                    break;
            }
        }
    }
}
