namespace RenreRio.Sync.Model
{
    public enum LinkState
    {
        Detached,
        LinkIsValid,
        LinkIsInvalid,
        Synchronized = LinkIsValid,
        NoWorkplaceProject = Detached,
        Created = LinkIsValid
    }
}
