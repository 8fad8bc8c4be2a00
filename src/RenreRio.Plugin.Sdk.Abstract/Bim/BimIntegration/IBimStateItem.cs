namespace RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration
{
    /// <summary>
    /// Класс для установки конкретному BIM-элементу <paramref name="State"/> BIM-состояния.
    /// Вместе по цепочке этот класс выглядит так: <see cref="BimIntegration.IBimState"/> - <see cref="BimIntegration.IBimState"/> - (экземпляр класса) <see cref="BimIntegration.IBimStateItem"/>.
    /// Каждое BIM-состояние - хранит свойства, позволяющие отображать BIM-элементы определенным образом (однотипным цветом, скрытно, с данными и т.п.).
    /// Модель (<see cref="Bim.IBim"/>) окрашивается определенными состояниями в зависимости от того как <see cref="IBimStateItem"/> переопределяет состояния по-умолчанию с помощью <see cref="IBim.RootBimNode"/>.
    /// Чтобы окрасить всю модель одинаковым образом, можно использовать только <see cref="Bim.IBim.RootBimNode" /> получив state-ы (список <see cref="IBimState"/>) из <see cref="Bim.IBim.RootBimNode" />.
    /// Чтобы окрасить конкретный <see cref="Sync.Model.BuildingModel.IBuildingElement"/> конкретным состоянием(<see cref="IBimState"/>), можно переопределить их с помощью <see cref="Bim.IBim.RootBimNode" /> через экземпляры класса <see cref="IBimStateItem"/> указав, что для конкретных
    /// <see cref="IBimElement"/> по запросу от API для отображения, необходимо заменить <see cref="IBim.RootBimNode.DefaultBimState"/> <paramref name="State"/>-ом(Id-шник BIM-состояния).
    /// </summary>
    public interface IBimStateItem
    {
        /// <summary>
        /// Присвоить объекту состояние с идентификатором <paramref name="State"/> (<see cref="Bim.BimIntegration.IBimState.Id"/>).
        /// </summary>
        int State { get; set; }

        /// <summary>
        /// Массив ExternalId BIM-элементов, состоящих в модели
        /// </summary>
        string[] ExternalIds { get; set; }
    }
}
