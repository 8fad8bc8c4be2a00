namespace RenreRio.Plugin.Sdk.Abstract.Commands
{
    /// <summary>
    /// Аргументы, с которыми фабрика создаёт операцию
    /// </summary>
    public interface IOperationArgs
    {
    }
}
