namespace RenreRio.Plugin.Sdk.Abstract.Builders
{
    /// <summary>
    /// Построитель класса IBim на серверной стороне (в m'таблице)
    /// </summary>
    public interface ILpBimBuilder : IBimBuilder
    {
        /// <summary>
        /// Starts from a server-side object id; the Load steps then chain on the result.
        /// </summary>
        IBimBuilder Build(long cyraliaObjectId);
    }
}
