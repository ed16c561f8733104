/*
 * Packs one player's result in one hand into a compact, protobuf-serializable record for reports.
 * FromHand fills it from a parsed hand, a player and a base-stats repository. Plain fields hold
 * money, ids and the date, while most flags and small enums are packed into the two long fields
 * BitData and FilterData through BitHelper and read back through properties. Cash amounts are
 * stored as integer hundredths and tournament amounts as chips, which the derived properties and
 * DollarToUnits then interpret. CompareTo orders records by date and then hand id.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ProtoBuf;
using Math = System.Math;

namespace ZenreVex.DataModel {
	/// <summary>
	/// Only the numbered fields are serialized, and every packed property lives inside BitData or
	/// FilterData, so changing a bit position or a member number changes how already stored records
	/// read back.
	/// </summary>
	[ProtoContract]
	public struct ReportHandData : IComparable<ReportHandData> {
		[ProtoMember(1)]
		public DateTime Date;
		[ProtoMember(2)]
		public int HandId;
		/// <summary>
		/// For cash games the money fields hold hundredths of the currency unit, because FromHand
		/// multiplies by 100; for tournaments they hold raw chips, and IsTourney tells which.
		/// </summary>
		[ProtoMember(3)]
		public int AmountWon;
		[ProtoMember(4)]
		public int AllInEvDiff;
		/// <summary>
		/// Holds a hash of the table name, not the name, so it is only useful for equality checks,
		/// and equal masks do not guarantee equal names.
		/// </summary>
		[ProtoMember(5)]
		public int TableNameMask;
		[ProtoMember(6)]
		public int BBAmount;
		[ProtoMember(7)]
		public int InitialStackSize;
		/// <summary>
		/// Holds the highest VPIP among non-hero, non-reg players that have base stats, truncated
		/// to a whole number; it is 0 when none have stats.
		/// </summary>
		[ProtoMember(8)]
		public byte MaxFishVpip;
		/// <summary>
		/// Read as (width, start bit), the calls below tile this field: flags at bits 0–2, fish
		/// mask 3–13, position 14–17, older room 18–21, table size 22–24, player count 25–27, flags
		/// 28–30, currency 31–33, flags 34–36, room 37–43 and straddle 44.
		/// </summary>
		[ProtoMember(9)]
		public long BitData;
		[ProtoMember(10)]
		public long TournamentId;
		/// <summary>
		/// Uses the same scheme for filter values: action rows at bits 0–22, hole-card cell 23–38,
		/// last street 39–40, all-in flag 41 with its street at 42–43, flags 44–46, facing 47–50,
		/// players on flop 51–52, flag 53 and first raiser 54–57.
		/// </summary>
		[ProtoMember(11)]
		public long FilterData;
		[ProtoMember(12)]
		public int RakePaid;

		// Bit Data
		public bool IsZoom {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(BitData, 0);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBool(BitData, 0, value);
			}
		}

		public bool IsCap {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(BitData, 1);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBool(BitData, 1, value);
			}
		}

		public bool IsLimit {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(BitData, 2);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBool(BitData, 2, value);
			}
		}

		// Hand contains 0 or more fish
		public int FishCount {
			// Counts the flags set in the fish position mask, one per fish seat, so it is zero
			// when no fish was found.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBitsCount((int) FishPositions, true);
			}
		}

		/// <summary>
		/// This is an 11-bit mask, so several Positions flags can be combined here, unlike in
		/// Position.
		/// </summary>
		public Positions FishPositions {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (Positions) BitHelper.GetBits(BitData, 11, 3);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBits(BitData, (long) value, 11, 3);
			}
		}

		/// <summary>
		/// Stores only the bit index of a single flag: the setter takes log2 of the value and the
		/// getter shifts 1 back. For example, flag value 8 is stored as 3 and read as 1 &lt;&lt; 3
		/// = 8; 4 bits allow indexes 0–15.
		/// </summary>
		public Positions Position {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (Positions) (1 << (int) BitHelper.GetBits(BitData, 4, 14));
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBits(BitData, (long) Math.Log((int) value, 2), 4, 14);
			}
		}

		/// <summary>
		/// Three bits hold the size minus 2, covering sizes 2–9, so a 6-max table is stored as 4.
		/// Size 10 does not fit and is marked by bit 34 instead, which the getter checks first.
		/// </summary>
		public int TableSize {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(BitData, 34) ? 10 : (int) BitHelper.GetBits(BitData, 3, 22) + 2;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				if (value == 10) {
					BitData = BitHelper.SetBool(BitData, 34, true);
				} else {
					BitData = BitHelper.SetBits(BitData, value - 2, 3, 22);
				}
			}
		}

		/// <summary>
		/// Uses the same encoding as TableSize, with its own 10-player flag at bit 35.
		/// </summary>
		public int InitialPlayersCount {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(BitData, 35) ? 10 : (int) BitHelper.GetBits(BitData, 3, 25) + 2;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				if (value == 10) {
					BitData = BitHelper.SetBool(BitData, 35, true);
				} else {
					BitData = BitHelper.SetBits(BitData, value - 2, 3, 25);
				}
			}
		}

		public bool WentToSd {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(BitData, 28);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBool(BitData, 28, value);
			}
		}

		public bool IsTourney {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(BitData, 29);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBool(BitData, 29, value);
			}
		}

		public bool IsPotLimit {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(BitData, 30);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBool(BitData, 30, value);
			}
		}

		/// <summary>
		/// FromHand sets this only for cash hands, so tournament records leave these bits at zero.
		/// </summary>
		public Currencies Currency {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (Currencies) BitHelper.GetBits(BitData, 3, 31);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBits(BitData, (long) value, 3, 31);
			}
		}

		public bool IsOmaha {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(BitData, 36);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBool(BitData, 36, value);
			}
		}

		/// <summary>
		/// Shares bits 37–43 with the Room setter, so writing either one overwrites the other.
		/// </summary>
		public int ConverterRoomId {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (int) BitHelper.GetBits(BitData, 7, 37);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBits(BitData, value, 7, 37);
			}
		}

		/// <summary>
		/// Расчитывается либо по IntRoom либо по Room. Используйте его если надо получить Room, которое новое или старое
		/// </summary>
		public Rooms Room {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				// When bits 37–43 are zero, the getter falls back to the 4-bit value at bits
				// 18–21. The setter writes only bits 37–43.
				long intRoom = BitHelper.GetBits(BitData, 7, 37);

				return intRoom == 0 ? (Rooms) BitHelper.GetBits(BitData, 4, 18) : (Rooms) intRoom;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBits(BitData, (int) value, 7, 37);
			}
		}

		public bool HasStraddle {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(BitData, 44);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				BitData = BitHelper.SetBool(BitData, 44, value);
			}
		}

		/// <summary>
		/// Undoes the cash scaling, so a stored 2 becomes 0.02, while tournament chips are returned
		/// as is.
		/// </summary>
		public double BbAmountInDollarsOrChips {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				// чтобы привести к района .002 или .02
				return IsTourney ? BBAmount : BBAmount / 100.0;
			}
		}

		/// <summary>
		/// Both values use the same scaling, so the ratio is already in big blinds, e.g. 150 / 50 =
		/// 3. A zero BBAmount gives infinity or NaN.
		/// </summary>
		public double AmountWonInBb {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return AmountWon / (double) BBAmount;
			}
		}

		public bool IsRegularTable {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return !IsCap && !IsZoom;
			}
		}

		// Filter prepared data
		public PreflopActionRows PreflopActionRow {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				// Field widths cap the enum values: 5 bits allow 0–31 here, and 6 bits allow 0–63
				// for the postflop rows.
				return (PreflopActionRows) BitHelper.GetBits(FilterData, 5, 0);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBits(FilterData, (int) value, 5, 0);
			}
		}

		public PostflopActionRows FlopActionRow {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (PostflopActionRows) BitHelper.GetBits(FilterData, 6, 5);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBits(FilterData, (int) value, 6, 5);
			}
		}

		public PostflopActionRows TurnActionRow {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (PostflopActionRows) BitHelper.GetBits(FilterData, 6, 11);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBits(FilterData, (int) value, 6, 11);
			}
		}

		public PostflopActionRows RiverActionRow {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (PostflopActionRows) BitHelper.GetBits(FilterData, 6, 17);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBits(FilterData, (int) value, 6, 17);
			}
		}

		/// <summary>
		/// 255 marks null (no hole cards), so a real cell number must not be 255.
		/// </summary>
		public int? HoleCardsCellNmb {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				int cellNmb = (int) BitHelper.GetBits(FilterData, 16, 23);
				return cellNmb == 255 ? null : cellNmb;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBits(FilterData, value ?? 255, 16, 23);
			}
		}

		/// <summary>
		/// Two bits hold the street's enum value minus 2, and the getter adds 2 back. A stored 0 is
		/// what Preflop writes, and it reads back as enum value 0.
		/// </summary>
		public Streets LastStreet // Из-за того что Null может быть только для Flop а в Streets нет Null то делаю вычисления
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				long val = BitHelper.GetBits(FilterData, 2, 39);
				return (Streets) (val == 0 ? 0 : val + 2);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				if (value == Streets.Preflop) {
					FilterData = BitHelper.SetBits(FilterData, 0, 2, 39);
				} else {
					FilterData = BitHelper.SetBits(FilterData, (int) value - 2, 2, 39);
				}
			}
		}

		public Streets? AllInStreet {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				// Bit 41 separates no all-in (null) from a street whose stored value is 0.
				if (!BitHelper.GetBoolFromBits(FilterData, 41)) {
					return null;
				}

				long val = BitHelper.GetBits(FilterData, 2, 42);
				return (Streets) (val == 0 ? 0 : val + 2);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				if (value == null) {
					// Clears three bits, the flag at 41 and the street at 42–43, together.
					FilterData = BitHelper.SetBits(FilterData, 0, 3, 41);
				} else {
					FilterData = BitHelper.SetBool(FilterData, 41, true);
					// Values below 2 are clamped to 0, which reads back as enum value 0.
					FilterData = BitHelper.SetBits(FilterData, Math.Max(0, (int) value.Value - 2), 2, 42);
				}
			}
		}

		public bool IsInPositionFlop {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(FilterData, 44);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBool(FilterData, 44, value);
			}
		}

		public bool IsOutOfPositionFlop {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(FilterData, 45);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBool(FilterData, 45, value);
			}
		}

		public bool WonHand {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(FilterData, 46);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBool(FilterData, 46, value);
			}
		}

		public PreflopActionFacing PreflopActionFacing {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (PreflopActionFacing) BitHelper.GetBits(FilterData, 4, 47);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBits(FilterData, (int) value, 4, 47);
			}
		}

		/// <summary>
		/// Two bits limit this enum to the values 0–3.
		/// </summary>
		public PlayersCountOnFlop PlayersCountOnFlop {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (PlayersCountOnFlop) BitHelper.GetBits(FilterData, 2, 51);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBits(FilterData, (int) value, 2, 51);
			}
		}

		public bool SomeonePostedBlindsOutOfQueue {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return BitHelper.GetBoolFromBits(FilterData, 53);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				FilterData = BitHelper.SetBool(FilterData, 53, value);
			}
		}

		public Positions? PositionOfFirstRaiser {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				int intPos = (int) BitHelper.GetBits(FilterData, 4, 54);
				// The value is stored as bit index plus 1 so that 0 can mean null: flag 4 has
				// index 2, is stored as 3 and is read back as 1 << 2.
				return intPos == 0 ? null : (Positions?) (1 << (intPos - 1));
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				if (value == null) {
					FilterData = BitHelper.SetBits(FilterData, 0, 4, 54);
				} else {
					FilterData = BitHelper.SetBits(FilterData, (int) Math.Log((int) value.Value, 2) + 1, 4, 54);
				}
			}
		}

		/// <summary>
		/// Builds a record for one player of a parsed hand, and the repository supplies VPIP for
		/// the fish calculation. Cash amounts are multiplied by 100 and rounded, so 0.05 becomes 5;
		/// tournament amounts are cast to int as chips.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ReportHandData FromHand(Hand hand, PlayerInHand player, int handId, PlayersBaseStatsRepository baseStatsRepository) {
			var res = new ReportHandData {
				Date = hand.DatePlayed,
				HandId = handId,
				AmountWon = (int) (hand.IsTourney ? player.AmountWonInHand : (player.AmountWonInHand * 100).Rounded(0)),
				RakePaid = (int) (hand.IsTourney ? 0 : (player.RakePaid * 100).Rounded(0)),
				AllInEvDiff = (int) (hand.IsTourney ? player.AllInEvDiff : (player.AllInEvDiff * 100).Rounded(0)),
				WentToSd = player.WentToSd,
				TableNameMask = hand.TableName.GetHashCode(),
				BBAmount = (int) (hand.IsTourney ? hand.BBAmount : (hand.BBAmount * 100).Rounded(0)),
				TableSize = (byte) hand.TableSize,
				Room = hand.Room,
				Position = player.Position,
				InitialStackSize = (int) (hand.IsTourney ? player.InitialStacksize : (player.InitialStacksize * 100).Rounded(0)),
				IsZoom = hand.IsZoom,
				IsCap = hand.IsCap,
				IsLimit = hand.IsLimit,
				InitialPlayersCount = (byte) hand.Players.Count,
				PreflopActionRow = player.PreflopActionRow,
				FlopActionRow = player.FlopActionRow,
				TurnActionRow = player.TurnActionRow,
				RiverActionRow = player.RiverActionRow,
				PreflopActionFacing = player.PreflopActionFacing,
				HoleCardsCellNmb = player.PocketCards?.GetPreflopCellNmb(),
				LastStreet = player.LastActionStreet,
				AllInStreet = player.AlmostAllinStreet,
				IsInPositionFlop = player.IsInPositionFlop,
				IsOutOfPositionFlop = player.IsOutOfPositionFlop,
				WonHand = player.IsWinner,
				SomeonePostedBlindsOutOfQueue = hand.SomebodyPostedBbOutOfQueue,
				PositionOfFirstRaiser = hand.PositionOfFirstRaiser,
				PlayersCountOnFlop = (hand.GetPlayersOnStreet(Streets.Flop)?.Count ?? 0).ToPlayersCountOnFlop(),
				HasStraddle = hand.HasStraddle
			};

			// IsTourney is set after the initializer and must match the scaling chosen above,
			// since the derived properties use it to interpret amounts. Only cash hands record a
			// currency, and only tournaments record an id.
			if (hand.IsTourney) {
				res.IsTourney = true;
				res.TournamentId = hand.TournamentInfo.TournamentId;
			} else {
				res.Currency = hand.Currency;
			}

			// Calc Fish
			double maxFishVpip = 0;
			Positions fishPositions = 0;

			// Fish are players not flagged as regs, excluding the configured hero. Each one's
			// position is OR'ed into the mask, and players without base stats still count as fish
			// but add no VPIP.
			foreach (PlayerInHand p in hand.Players.Where(x => !x.IsReg && x != hand.HeroPlayerByConfig)) {
				fishPositions |= p.Position;
				BaseStats baseStats = baseStatsRepository.Get(p.Nickname, hand.Room);
				if (baseStats != null && baseStats.Vpip > maxFishVpip) {
					maxFishVpip = baseStats.Vpip;
				}
			}

			res.FishPositions = fishPositions;
			// The byte cast drops the fraction, e.g. 47.8 becomes 47.
			res.MaxFishVpip = (byte) maxFishVpip;

			return res;
		}

		/// <summary>
		/// Orders records by date first and then by hand id.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int CompareTo(ReportHandData other) {
			if (!(Date == other.Date)) {
				return Date.CompareTo(other.Date);
			}

			int res = HandId.CompareTo(other.HandId);

			// Equal date and id still return 1, so no two records ever compare as equal, not even
			// a record with itself.
			return res == 0 ? 1 : res;
		}

		/// <summary>
		/// Converts an amount using the configured rates: USD and Chip pass it through, while EUR
		/// and GBP divide by the configured ratio, so 110 with a ratio of 1.1 gives 100.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double DollarToUnits(int amount, AmountUnits units) {
			switch (units) {
				case AmountUnits.USD:
					return amount;
				case AmountUnits.Chip:
					return amount;
				case AmountUnits.EUR:
					return amount / ConfigCurrencies.I.EuroToUsdRatio;
				case AmountUnits.GBP:
					return amount / ConfigCurrencies.I.PountToUsdRatio;
			}

			// Any other unit throws NotImplementedException.
			throw new NotImplementedException();
		}
	}
}
