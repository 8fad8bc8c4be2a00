namespace RenreRio.Plugin.Sdk.Abstract.Template
{
    /// <summary>
    /// Определяет, представляет ли атрибут ID-шаблона отношение или нет
    /// </summary>
    public enum RelationType
    {
        /// <summary>
        /// Ассоциация (классы существуют независимо друг от друга)
        /// </summary>
        Association,

        /// <summary>
        /// Агрегация (слабая зависимость - класс может быть удалён, пока этот о котором идёт речь существует)
        /// </summary>
        Aggregation,

        /// <summary>
        /// Композиция (жесткая зависимость - класс не может существовать без того о котором идёт речь и наоборот)
        /// </summary>
        Composition,

        /// <summary>
        /// Не определено (может, это не атрибут-отношение)
        /// </summary>
        Undefined
    }
}
