namespace RenreRio.Plugin.Sdk.Abstract.Commands
{
    /// <summary>
    /// The default value is InProgress because it is the first member, so an unset state reads as
    /// running.
    /// </summary>
    public enum SyncOperationState
    {
        /// <summary>
        /// Операция выполняется
        /// </summary>
        InProgress,

        /// <summary>
        /// Операция завершена
        /// </summary>
        Completed,

        /// <summary>
        /// Дошла до операции с ошибкой
        /// </summary>
        Failed,

        /// <summary>
        /// Любая операция, на которой операция прервется (<see cref="Failed"/>) - отменят углубленные в подоперации (<see cref="ISyncOperation.SyncOperations"/>).
        /// </summary>
        Cancelled
    }
}
