/*
 * States of a link: detached, valid or invalid; Detached is 0.
 */
namespace RenreRio.Sync.Model
{
    public enum LinkState
    {
        Detached,
        LinkIsValid,
        LinkIsInvalid
    }
}
