/*
 * States of a client project; Invalid is -1, ReadyToSync is 1.
 */
namespace RenreRio.Sync.Model
{
    public enum ClientProjectState
    {
        Invalid = -1,
        ReadyToSync = 1
    }
}
