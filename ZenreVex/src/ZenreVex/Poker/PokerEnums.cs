// The enums at the base of the poker model (Rooms, Streets, Suits, ...), which stood in one file with the interfaces of
// Interfaces.cs.
namespace ZenreVex.Poker {
    /// <summary>
    /// Member values are set by hand and don't follow declaration order. NicknameRoom writes Room
    /// as a ProtoMember and hashes (int)Room, so an existing number must not change, or stored
    /// players would read back as another room.
    /// </summary>
    public enum Rooms : int {
        /// <summary>
        /// Zero is the default of any Rooms field, so a NicknameRoom or parse result that never had
        /// its room set reads as Unrecognized.
        /// </summary>
        [ZenreVex.Common.ClassName("Unrecognized")] [ZenreVex.Common.Name("Unrecognized")] [ZenreVex.Common.Supported] [ZenreVex.Common.Abbreviation("Unrecognized")] Unrecognized = 0,
        /// <summary>
        /// PokerStars lists four SideSoftware entries, the most of any room here. It is one of
        /// seven members with the Supported attribute: Unrecognized, PokerStars, Pacific, IPoker,
        /// PartyPoker, WinningPokerNetwork and Winamax.
        /// </summary>
        [ZenreVex.Common.Abbreviation("PS")] [ZenreVex.Common.ClassName("PokerStarsTableFrameClass")] [ZenreVex.Common.SideSoftware(new ZenreVex.Hud.SideSoftware[] {
            ZenreVex.Hud.SideSoftware.StarsHelper,
            ZenreVex.Hud.SideSoftware.SessionLord,
            ZenreVex.Hud.SideSoftware.StarsCaption,
            ZenreVex.Hud.SideSoftware.TableOptimizer})] [ZenreVex.Common.Supported] [ZenreVex.Common.Name("PokerStars")] PokerStars = 10,
        /// <summary>
        /// Pacific has the same ClassName "#32770" as PartyPoker, so that value alone can't tell
        /// the two rooms apart. Its Abbreviation "PAC" differs from the "888" that RoomsObsolete
        /// gives the same number.
        /// </summary>
        [ZenreVex.Common.ClassName("#32770")] [ZenreVex.Common.SideSoftware(new ZenreVex.Hud.SideSoftware[] {
            ZenreVex.Hud.SideSoftware.PacificCaption,
            ZenreVex.Hud.SideSoftware.PacificCaption2})] [ZenreVex.Common.Abbreviation("PAC")] [ZenreVex.Common.Name("Pacific")] [ZenreVex.Common.Supported] Pacific = 14,
        [ZenreVex.Common.Name("IPoker")] [ZenreVex.Common.Abbreviation("IP")] [ZenreVex.Common.Supported] [ZenreVex.Common.SideSoftware(new ZenreVex.Hud.SideSoftware[] {
            ZenreVex.Hud.SideSoftware.IPokerTools})] [ZenreVex.Common.ClassName("PTIODEVICE")] IPoker = 13,
        /// <summary>
        /// PartyPoker is 11, the same number RoomsObsolete uses. ParseHelper reads this room's
        /// hands that are still in play through a PartyPokerParser built with isDynamic set to
        /// true.
        /// </summary>
        [ZenreVex.Common.Supported] [ZenreVex.Common.Abbreviation("PP")] [ZenreVex.Common.Name("PartyPoker")] [ZenreVex.Common.ClassName("#32770")] [ZenreVex.Common.SideSoftware(new ZenreVex.Hud.SideSoftware[] {
            ZenreVex.Hud.SideSoftware.PartyCaption})] PartyPoker = 11,
        /// <summary>
        /// The member name and its Name attribute differ here ("Winning"), and in RoomsObsolete the
        /// same number 15 is named WPN. Code that looks a room up by name must use whichever one it
        /// was written with.
        /// </summary>
        [ZenreVex.Common.Abbreviation("WPN")] [ZenreVex.Common.Supported] [ZenreVex.Common.SideSoftware(new ZenreVex.Hud.SideSoftware[] {
            ZenreVex.Hud.SideSoftware.WPNTools})] [ZenreVex.Common.ClassName("ATL:099AACD8")] [ZenreVex.Common.Name("Winning")] WinningPokerNetwork = 15,
        /// <summary>
        /// Winamax is Supported but has no SideSoftware and no HhConverters.
        /// </summary>
        [ZenreVex.Common.Abbreviation("WNX")] [ZenreVex.Common.ClassName("ApolloRuntimeContentWindow")] [ZenreVex.Common.Supported] [ZenreVex.Common.Name("Winamax")] Winamax = 9,
        /// <summary>
        /// From Microgaming down to PokerMaster, no member has the Supported attribute, and each
        /// one lists HhConverters. Microgaming is the only one of them that also lists
        /// SideSoftware.
        /// </summary>
        [ZenreVex.Common.SideSoftware(new ZenreVex.Hud.SideSoftware[] {
            ZenreVex.Hud.SideSoftware.MPNTools})] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("Microgaming")] [ZenreVex.Common.Abbreviation("MGN")] Microgaming = 7,
        /// <summary>
        /// Baazi through Fulpot take the low numbers 1 to 5 (CheckRaise 2, BetSense 3, MonkeyBet 4,
        /// Fulpot 5). The numbers 6 and 8 aren't used by any member.
        /// </summary>
        [ZenreVex.Common.Name("Baazi")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("BAAZI")] Baazi = 1,
        [ZenreVex.Common.Name("CheckRaise")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("CR")] CheckRaise = 2,
        [ZenreVex.Common.Name("Dollaro")] [ZenreVex.Common.Abbreviation("DBG")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] Dollaro = 12,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("BETS")] [ZenreVex.Common.Name("BetSense")] BetSense = 3,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("MONB")] [ZenreVex.Common.Name("MonkeyBet")] MonkeyBet = 4,
        [ZenreVex.Common.Name("Fulpot")] [ZenreVex.Common.Abbreviation("FP")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] Fulpot = 5,
        [ZenreVex.Common.Abbreviation("GG")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("GG Network")] GGNet = 16,
        [ZenreVex.Common.Abbreviation("ENET")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("Enet Poker")] EnetPoker = 17,
        [ZenreVex.Common.Abbreviation("KLAS")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("Klas Poker")] KlasPoker = 18,
        [ZenreVex.Common.Abbreviation("PW")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("Poker World")] PokerWorld = 19,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("Ourgame")] [ZenreVex.Common.Abbreviation("OG")] Ourgame = 20,
        /// <summary>
        /// BetOnline is the first of eight members that list KingsConverter after PlanetConverter.
        /// The others are EuropeBetCom, PokerMIRA, PokerDom, RedArgentinaDePoker, SpartanPokerCom,
        /// SportsBetting and TigerGaming.
        /// </summary>
        [ZenreVex.Common.Name("BetOnline")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter,
            ZenreVex.Poker.HhConverters.KingsConverter})] [ZenreVex.Common.Abbreviation("BON")] BetOnline = 21,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("BBET")] [ZenreVex.Common.Name("BIGBET.GE")] BIGBETGE = 22,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("BLFON")] [ZenreVex.Common.Name("BluffOnline")] BluffOnline = 23,
        [ZenreVex.Common.Name("BluffDaddy")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("BDAD")] BluffDaddy = 24,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("Colombia Poker Live")] [ZenreVex.Common.Abbreviation("CLMB")] ColombiaPokerLive = 25,
        [ZenreVex.Common.Abbreviation("EUB")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter,
            ZenreVex.Poker.HhConverters.KingsConverter})] [ZenreVex.Common.Name("Europe-bet.com")] EuropeBetCom = 26,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("FTR")] [ZenreVex.Common.Name("FTR Poker")] FTRPoker = 27,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("GDF")] [ZenreVex.Common.Name("Poker GDFPLAY")] PokerGDFPLAY = 28,
        [ZenreVex.Common.Abbreviation("HR")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("Highrollers")] Highrollers = 29,
        [ZenreVex.Common.Name("Italy Live Poker")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("ITL")] ItalyLivePoker = 30,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("Poker Mania")] [ZenreVex.Common.Abbreviation("PMAN")] PokerMania = 31,
        [ZenreVex.Common.Abbreviation("MIRA")] [ZenreVex.Common.Name("Poker MIRA")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter,
            ZenreVex.Poker.HhConverters.KingsConverter})] PokerMIRA = 32,
        [ZenreVex.Common.Abbreviation("PDOM")] [ZenreVex.Common.Name("Pokerdom.com")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter,
            ZenreVex.Poker.HhConverters.KingsConverter})] PokerDom = 33,
        [ZenreVex.Common.Abbreviation("PMTCH")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("Pokermatch")] Pokermatch = 34,
        [ZenreVex.Common.Abbreviation("RA")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter,
            ZenreVex.Poker.HhConverters.KingsConverter})] [ZenreVex.Common.Name("RedArgentinaDePoker")] RedArgentinaDePoker = 35,
        [ZenreVex.Common.Name("SekaBET.com")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("SBPD")] SekaBETCom = 36,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("SBR")] [ZenreVex.Common.Name("Sekabet")] Sekabet = 37,
        [ZenreVex.Common.Name("SpartanPoker.com")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter,
            ZenreVex.Poker.HhConverters.KingsConverter})] [ZenreVex.Common.Abbreviation("SPP")] SpartanPokerCom = 38,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter,
            ZenreVex.Poker.HhConverters.KingsConverter})] [ZenreVex.Common.Name("SportsBetting")] [ZenreVex.Common.Abbreviation("SPG")] SportsBetting = 39,
        [ZenreVex.Common.Abbreviation("TG")] [ZenreVex.Common.Name("TigerGaming")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter,
            ZenreVex.Poker.HhConverters.KingsConverter})] TigerGaming = 40,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("VZLA")] [ZenreVex.Common.Name("Venezuela Poker Live")] VenezuelaPokerLive = 41,
        [ZenreVex.Common.Name("X Master")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("XM")] XMaster = 42,
        [ZenreVex.Common.Name("PokerGrant")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("PG")] PokerGrant = 43,
        [ZenreVex.Common.Name("GrandPokerEu")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("GPEU")] GrandPokerEu = 44,
        [ZenreVex.Common.Abbreviation("RVB")] [ZenreVex.Common.Name("Revolutionbets")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] Revolutionbets = 45,
        [ZenreVex.Common.Abbreviation("VBET")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Name("Vbet")] Vbet = 46,
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("W2D")] [ZenreVex.Common.Name("Win2Day")] Win2Day = 47,
        [ZenreVex.Common.Name("WWin")] [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PlanetConverter})] [ZenreVex.Common.Abbreviation("WWIN")] WWin = 48,
        /// <summary>
        /// PokerMaster has the highest number, 49, and is the only member whose converter is
        /// PokerMasterPrivateConverter instead of PlanetConverter.
        /// </summary>
        [ZenreVex.Common.HhConverters(new ZenreVex.Poker.HhConverters[] {
            ZenreVex.Poker.HhConverters.PokerMasterPrivateConverter})] [ZenreVex.Common.Name("PokerMaster")] [ZenreVex.Common.Abbreviation("PMS")] PokerMaster = 49,
    }
    /// <summary>
    /// Rooms present in both enums keep the same numbers here: Winamax 9, PokerStars 10, PartyPoker
    /// 11, IPoker 13, Pacific 14 and WPN 15. An integer cast between the two enums therefore keeps
    /// the room.
    /// </summary>
    public enum RoomsObsolete : int {
        [ZenreVex.Common.ClassName("PokerStarsTableFrameClass")] [ZenreVex.Common.Name("PokerStars")] [ZenreVex.Common.Abbreviation("PS")] PokerStars = 10,
        [ZenreVex.Common.ClassName("#32770")] [ZenreVex.Common.Abbreviation("PP")] [ZenreVex.Common.Name("PartyPoker")] PartyPoker = 11,
        [ZenreVex.Common.Abbreviation("IP")] [ZenreVex.Common.Name("IPoker")] [ZenreVex.Common.ClassName("PTIODEVICE")] IPoker = 13,
        [ZenreVex.Common.Name("Pacific")] [ZenreVex.Common.Abbreviation("888")] [ZenreVex.Common.ClassName("#32770")] Pacific = 14,
        [ZenreVex.Common.ClassName("ATL:099AACD8")] [ZenreVex.Common.Abbreviation("WPN")] [ZenreVex.Common.Name("WPN")] WPN = 15,
        [ZenreVex.Common.Name("Winamax")] [ZenreVex.Common.ClassName("ApolloRuntimeContentWindow")] [ZenreVex.Common.Abbreviation("WNX")] Winamax = 9,
        /// <summary>
        /// Unrecognized has the same value 10 as PokerStars, so the two compare equal and can't be
        /// told apart by value. In Rooms, Unrecognized is 0.
        /// </summary>
        [ZenreVex.Common.ClassName("Unrecongnized")] [ZenreVex.Common.Abbreviation("UNREC")] [ZenreVex.Common.Name("Unrecognized  ")] Unrecognized = 10,
    }
    /// <summary>
    /// High is 0, so an unset RoomsPriority reads as High.
    /// </summary>
    public enum RoomsPriority : int {
        High = 0,
        Low = 1,
    }
    /// <summary>
    /// Each value equals the number of board cards shown on that street: 0 preflop, 3 on the flop,
    /// 4 on the turn and 5 on the river. StreetData tests Street &gt; Streets.Flop to find the turn
    /// and river, so the values must keep this order.
    /// </summary>
    public enum Streets : int {
        Preflop = 0,
        Flop = 3,
        Turn = 4,
        River = 5,
    }
    /// <summary>
    /// Each value is the suit's index in Card.SuitChars ("dcsh"), and Card.GetHashCode adds it to
    /// Rank * 4. Changing a value breaks both parsing and the hash's one code per card.
    /// </summary>
    public enum Suits : int {
        Hearts = 3,
        Spades = 2,
        Clubs = 1,
        Diamonds = 0,
    }
    /// <summary>
    /// The numbering starts at 1, so the default 0 isn't a named speed. TournamentInfoParsed holds
    /// SpeedType as nullable to mark a speed the hand history doesn't give.
    /// </summary>
    public enum TournamentSpeedTypes : int {
        Normal = 1,
        Turbo = 2,
        SuperTurbo = 3,
    }
    /// <summary>
    /// Trips is 0 and so is the default value of any TripsTypes field.
    /// </summary>
    public enum TripsTypes : int {
        Trips = 0,
        Set = 1,
    }
}
