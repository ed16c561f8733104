using Common;
using ZenreVex.Database;
using ProtoBuf;
using System;

namespace ZenreVex.Import
{
    /// <summary>
    /// Конфиг настроек импорта
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigImport : SingleFileObject<ConfigImport>
    {
        private static ConfigImport instance;

        /// <summary>
        /// Only the ProtoMember fields go into the saved file; the static and const settings below
        /// are not stored.
        /// </summary>
        public static ConfigImport I
        {
            get { return instance ?? (instance = new ConfigImport().Load()); }
        }
        
        #region Settings

        /// <summary>
        /// Как часто сохранять кэш игроков
        /// </summary>
        public static int SavePlayersCacheIntervalSec = 600;

        /// <summary>
        /// Максимальное значение используемой памяти что бы блокировать импорт если будет больше
        /// </summary>
        public const float MaxUsedMemoryLimit = 8000;

        /// <summary>
        /// Минимальное свободное доступное количество памяти, что бы прорабатывала настройка апгрейда до 64-х битной версии
        /// </summary>
        public const float MinAvailableMemoryLimit = 300;

        #endregion

        /// <summary>
        /// За какое кол-во месяцев импортировать
        /// </summary>
        [ProtoMember(1)]
        public int LastMonthsToImport;

        /// <summary>
        /// Последняя папка с которой были загружены HH
        /// </summary>
        [ProtoMember(2)]
        public string LastImportDirectory;
    }
}
