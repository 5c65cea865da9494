namespace ValreVia.UI.Helpers
{
	/// <summary>
	/// The numeric values are exposed as uint through RubiconLogEvent.Background, so changing them
	/// changes what the UI receives.
	/// </summary>
	public enum ColorType : uint
	{
        /// <summary>
        /// Красный цвет
        /// </summary>
        COLOR_FIRE = 0,
        /// <summary>
        /// Оранжевый цвет
        /// </summary>
        COLOR_ALARM = 1,
        /// <summary>
        /// Бежевый цвет
        /// </summary>
        COLOR_NOT_READY = 2,
        /// <summary>
        /// Черный цвет
        /// </summary>
        COLOR_FAULT = 3,
        /// <summary>
        /// Серый цвет
        /// </summary>
        COLOR_BYPASS = 4,
        /// <summary>
        /// Светло-зеленый цвет
        /// </summary>
        COLOR_ON = 5,
        /// <summary>
        /// Желтый цвет
        /// </summary>
        COLOR_TECH = 6,
        /// <summary>
        /// Ярко-синий цвет
        /// </summary>
        COLOR_ARMED = 7,
        /// <summary>
        /// Темно-зеленый цвет
        /// </summary>
        COLOR_DEFAULT = 8,
        /// <summary>
        /// Белый, стандартный(из темы) цвет
        /// </summary>
        COLOR_COMMAND = 9
    }
}
