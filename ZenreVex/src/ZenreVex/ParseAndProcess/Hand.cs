using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.Poker;
using DynamicAttribute = ZenreVex.Common.DynamicAttribute;

namespace ZenreVex.ParseAndProcess
{
    [SuppressMessage("ReSharper", "ForCanBeConvertedToForeach")]
    public partial class Hand
    {
        /// <summary>
        /// Hand number from the history; FromLiveHand copies it into HandLightParseResult.
        /// </summary>
        [Initial]
        public long GameNumber { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Тип игры
        /// </summary>
        [Initial]
        public GameType GameType
        {
            // Derived rather than stored, so GameType changes only through GameTypeOption, and a
            // null GameTypeOption makes this getter throw.
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GameTypeOption.GameType;
            }
        }
        /// <summary>
        /// Вариант типа игры
        /// </summary>
        [Initial]
        public GameTypeOption GameTypeOption { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Результат парсинга хэнда
        /// </summary>
        [LogIgnore]
        public HandParseResult ParseResult { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// В какой рум играет игрок
        /// </summary>
        [Initial]
        public Rooms Room { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Кол-во игроков за столом на данный момент (Динамическое свойство)
        /// </summary>
        [Dynamic]
        public int ActivePlayersCount { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Кол-во игроков за столом на момент раздачи следующего хэнда
        /// </summary>
        public int EstimatedActivePlayersCountInNextHand { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Во что играет игрок
        /// </summary>
        [Initial]
        public Currencies Currency { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Величина анте в этой руке
        /// </summary>
        [Initial]
        public double Ante { set; [MethodImpl(MethodImplOptions.NoInlining)]get; }
        /// <summary>
        /// Величина большого блайнда
        /// </summary>
        [Initial]
        public double BBAmount { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Straddle amount. HasStraddle treats values at or below 0.001 as no straddle.
        /// </summary>
        [Initial]
        public double Straddle { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        public bool HasStraddle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                // Compared against 0.001 rather than zero, so a tiny nonzero double still reads as
                // no straddle. HandParseResult uses a 0.01 cutoff for its own check.
                return Straddle > 0.001;
            }
        }

        /// <summary>
        /// Largest forced preflop bet. With Straddle 2.0 and BBAmount 1.0 this is 2.0; with no
        /// straddle it is 1.0.
        /// </summary>
        public double PreflopBigBet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return HasStraddle ? Straddle : BBAmount;
            }
        }

        /// <summary>
        /// The straddle flags are recomputed from PlayerOnStraddle on every read, so they follow it
        /// if it changes.
        /// </summary>
        [Initial]
        public bool IsHeroOnStraddle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                // False when nobody straddled, so all three straddle flags can be false together.
                return PlayerOnStraddle != null && PlayerOnStraddle.IsHero;
            }
        }

        [Initial]
        public bool IsFishOnStraddle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                // Any straddler not marked IsReg counts here. When a straddler exists, exactly one
                // of IsFishOnStraddle and IsRegOnStraddle is true.
                return PlayerOnStraddle != null && !PlayerOnStraddle.IsReg;
            }
        }

        [Initial]
        public bool IsRegOnStraddle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return PlayerOnStraddle != null && PlayerOnStraddle.IsReg;
            }
        }

        /// <summary>
        /// Являеться ли данный хэнд Cap
        /// </summary>
        [Initial]
        public bool IsCap { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Величина большой ставки в лимите
        /// </summary>
        [Initial]
        public double? BigBetAmount { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Величина малой ставки в лимите
        /// </summary>
        [Initial]
        public double? SmallBetAmount { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Карты на борде
        /// </summary>
        [Dynamic]
        public string Board { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Позиция сидения в котором стоит баттон
        /// </summary>
        [Initial]
        public int ButtonSeatNmb { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Величина кэпа
        /// </summary>
        [Initial]
        public double CapAmount { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// История раздачи
        /// </summary>
        [LogIgnore]
        public StringBuilder HH { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Builds a new string from HH on every read and yields null when HH is null. Keep it in a
        /// local when it is read repeatedly.
        /// </summary>
        [LogIgnore]
        public string HHString => HH?.ToString();

        /// <summary>
        /// Флаг того, что в раздаче участвовал герой
        /// </summary>
        [Initial]
        public bool HasHero { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Флаг того, что у нас есть какая-то информация о картах игроков, участвовавших в данной раздаче
        /// </summary>
        [Initial]
        public bool HasKnownCards { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Флаг того, что кто-то из игроков участвовавших в раздаче папал в шоудаун
        /// </summary>
        [Dynamic]
        public bool HasShowDown { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Размер чипсумы всех начавших раздачу игроков
        /// </summary>
        [Initial]
        public double Chipsum { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Дата и время этой руки
        /// </summary>
        [Initial]
        public DateTime DatePlayed { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Конечный размер банка на момент конца хэнда в BB
        /// </summary>
        [Final]
        public double FinalPotSizeInBB { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Конечный размер банка на момент конца хэнда
        /// </summary>
        [Final]
        public double FinalPotSize { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Игрок, которым играет Герой
        /// </summary>
        [Initial]
        public PlayerInHand HeroPlayer { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Позиция с которой играет Герой
        /// </summary>
        [Initial]
        public Positions HeroPosition { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Никнейм игрока-героя
        /// </summary>
        [Initial]
        public string Heroname { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Позиция Героя на следующей руке
        /// </summary>
        [Final]
        public Positions HerosPositionInNextHand { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Список пасующих игроков
        /// </summary>
        [Dynamic]
        [Converter(typeof(ListLogConverter))]
        public List<PlayerInHand> FoldedPlayers;
        /// <summary>
        /// Id хэнда в нашей базе данных
        /// </summary>
        [Initial]
        public int IdInDatabase { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Признак регуляра по никнейму игрока
        /// </summary>
        [Initial]
        [Converter(typeof(DictionaryLogConverter<string, bool>))]
        public Dictionary<string, bool> DicNickname_IsReg;
        /// <summary>
        /// Игра является динамической
        /// </summary>
        [Initial]
        public bool IsDynamic { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Живая игра без подтверждения
        /// </summary>
        [Initial]
        public bool IsLiveUnverified;
        /// <summary>
        /// Игра является живой
        /// </summary>
        [Initial]
        public bool IsLive { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// В разадаче были проблемы с будущими позициями и прочими связанными проблемами и расчет некоторых данных был невозможен
        /// </summary>
        [Initial]
        public bool IsPartial { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Данный хэнд является лимитным
        /// </summary>
        [Initial]
        public bool IsLimit { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Данный хэнд является ПотЛимитным
        /// </summary>
        [Initial]
        public bool IsPotLimit { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Данный хэнд является омахой
        /// </summary>
        [Initial]
        public bool IsOmaha { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Хэнд является турнирным
        /// </summary>
        [Initial]
        public bool IsTourney { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Хэнд является ZOOM игрой
        /// </summary>
        [Initial]
        public bool IsZoom { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Последнее действие в раздаче
        /// </summary>
        [Dynamic]
        public ActionInHand LastAction { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Последняя улица в раздаче
        /// </summary>
        [Dynamic]
        public Streets LastStreet{ get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Последняя улица на которой было действие в раздаче
        /// </summary>
        [Dynamic]
        public Streets LastStreetWithAction { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Показатель M
        /// </summary>
        [Initial]
        public double M { get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Shared by every Hand instance and created once, when the type initializes.
        /// </summary>
        private static readonly ParseHelper hMain = new ParseHelper();

        /// <summary>
        /// Also static and shared. It is a separate object from the IRegHelper that HandHelper
        /// passes to Process.
        /// </summary>
        private static readonly IRegHelper _helper = new RegHelper();
    }
}
