/*
 * View model contract exposing its WPF Dispatcher for work on the UI thread.
 */
using System.Windows.Threading;

namespace RenreRio.Plugin.Sdk.Abstract.UI
{
    public interface IViewModel
    {
        Dispatcher Dispatcher { get; }
    }
}
