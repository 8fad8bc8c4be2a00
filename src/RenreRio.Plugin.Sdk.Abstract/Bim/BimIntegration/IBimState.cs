using System.Drawing;

namespace RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration
{
    /// <summary>
    /// Управляющий элемент BIM-состояния (<see cref="BimIntegration.IBimStateItem"/>), содержит данные, позволяющие объекту отобразиться в 3D модели определенным образом (однотипным цветом, скрытно и т.п.)
    /// </summary>
    public interface IBimState
    {
        /// <summary>
        /// Идентификатор состояния в БД
        /// </summary>
        int Id { get; set; }
        
        /// <summary>
        /// Состояние по-умолчанию. Модель окрашивается этим состоянием, когда запрос от API на отображение состояний BIM-элементов не содержит конкретное состояние для конкретного BIM-элемента
        /// </summary>
        bool IsDefault { get; set; }

        /// <summary>
        /// HEX-формат цвета (<see cref="Color"/>), например FF0000
        /// </summary>
        string Hex { get; set; }

        /// <summary>
        /// Цвет состояния BIM-элемента (окраска в соответствии с <see cref="Color"/>)
        /// </summary>
        Color? Color { get; }

        /// <summary>
        /// Имя состояния
        /// </summary>
        string Name { get; set; }
    }
}
