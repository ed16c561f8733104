using ZenreVex.ParseAndProcess;
using System;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Describes a table event message, tied to a game number and to the window handle of that
    /// table.
    /// </summary>
    public interface IDynamicMessageData
    {
        /// <summary>
        /// Тип сообщения (окончание/начало новой раздачи)
        /// </summary>
        DynamicMessageTypes Type { get; set; }

        /// <summary>
        /// Номер игры
        /// </summary>
        long GameNumber { get; set; }

        /// <summary>
        /// Хэндл стола
        /// </summary>
        IntPtr TableHwnd { get; set; }

        /// <summary>
        /// Строка "какой-то эвент" разобранная из строки сокета
        /// </summary>
        string OriginalMessage { get; set; }
    }
}
