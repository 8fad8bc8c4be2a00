/*
 * A sync message with text, detail, severity level and timestamp, together with the level enum.
 */
using System;

namespace RenreRio.Plugin.Sdk.Abstract
{
    public interface ISyncMessage
    {
        string DetailMessage { get; }
        SyncMessageLevel Level { get; }

        string Message { get; }
        DateTime TimeStamp { get; }
    }
    /// <summary>
    /// Status is 0, which makes it the default level.
    /// </summary>
    public enum SyncMessageLevel
    {
        Status,
        Attention,
        Error,
        Info,
        Warning
    }
}
