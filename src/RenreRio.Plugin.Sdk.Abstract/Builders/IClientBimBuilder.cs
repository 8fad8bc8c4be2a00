namespace RenreRio.Plugin.Sdk.Abstract.Builders
{
    /// <summary>
    /// Построитель класса IBim на стороне клиента (Revit/3ds Max и т.п.)
    /// </summary>
    public interface IClientBimBuilder : IBimBuilder
    {
        /// <summary>
        /// Returns the base builder so the Load steps can follow in a chain.
        /// </summary>
        IBimBuilder Build();
    }
}
