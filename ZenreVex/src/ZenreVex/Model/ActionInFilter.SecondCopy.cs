using Common;
using System;
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Helpers.Stats;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// Описывает эталонное действие, с которым необходимо сверять действия из филтра
    /// </summary>
    public class ActionInFilter
    {
        /// <summary>
        /// является ли действие, которое описывает этот класс, действием нашего игрока
        /// </summary>
        public bool IsPlayersAction { get; set; } = false;

        /// <summary>
        /// Raw filter values keyed by parameter. The reference is readonly but the contents are
        /// not, so entries can still be added or changed after construction.
        /// </summary>
        public readonly Dictionary<ActionParameters, double> Pars = new Dictionary<ActionParameters, double>();

        /// <summary>
        /// тип действия(колл, фолл, рейз, банет)
        /// </summary>
        public ActionTypes Type { get; set; }

        /// <summary>
        /// id игрока, которого необходимо проверять по фильтру
        /// </summary>
        public int PlayerId { get; set; }

        /// <summary>
        /// параметры действия. Например размер суммы колла/рейза + реги/фиши/3бет/усиленный и тп
        /// </summary>
        public Dictionary<ActionParameters, Range> ActionParameters { get; }

        public float BbAmount { get; set; }

    }
}
