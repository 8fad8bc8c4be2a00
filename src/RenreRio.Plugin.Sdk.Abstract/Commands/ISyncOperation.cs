using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.Commands
{
    /// <summary>
    /// Реализует паттерн Operation, описывающий интерфейс для операций, чтобы можно было ставить эти операции в очередь и транзакционно откатывать операции
    /// </summary>
    public interface ISyncOperation
    {
        /// <summary>
        /// Служебное имя операции
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Выводимое на панели имя операции
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Позволяет расширить операцию подоперациями (например, отката требуется вызывать в обратном порядке самых глубоко лежающих операций).
        /// </summary>
        List<ISyncOperation> SyncOperations { get; }

        /// <summary>
        /// Возможно ли отменить подготовленные (если таковы есть) изменения в системе перед завершением операций
        /// </summary>
        bool IsCancelable { get; }

        /// <summary>
        /// Доступна ли операция (например, если не доступна возможность редактировать объекты m'таблицы, значит операция не будет выполняться)
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Состояние, в котором находится операция
        /// </summary>
        SyncOperationState State { get; }

        /// <summary>
        /// Сообщения, которые могут сформироваться в процессе выполнения операции
        /// </summary>
        List<ISyncMessage> Messages { get; }

        /// <summary>
        /// Способ разрешать операции, которые упали с ошибкой, выполняться ещё раз
        /// </summary>
        bool TryToRepeatOnError { get; set; }

        /// <summary>
        /// Количество возможностей повторения операций, которые завершились ошибкой
        /// </summary>
        int MaxAttemptsToRepeat { get; }

        /// <summary>
        /// Выполнить операцию
        /// </summary>
        void Execute();
    }
}
