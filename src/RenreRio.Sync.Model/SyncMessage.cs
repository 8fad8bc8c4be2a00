/*
 * An immutable sync log entry with a message, an optional detail and a level that defaults to
 * Info. The timestamp is taken in UTC when the message is created.
 */
using System;
using RenreRio.Plugin.Sdk.Abstract;

namespace RenreRio.Sync.Model
{
	public class SyncMessage : ISyncMessage
	{
	    public DateTime TimeStamp { get; }
		public string Message { get;  }
	    public string DetailMessage { get; }
        public SyncMessageLevel Level { get; }

	    public SyncMessage(string message, string detailMessage = "", SyncMessageLevel level = SyncMessageLevel.Info)
	    {
	        Level = level;
	        Message = message;

            DetailMessage = detailMessage;
	        TimeStamp = DateTime.UtcNow;
	    }
   		
	}
}
