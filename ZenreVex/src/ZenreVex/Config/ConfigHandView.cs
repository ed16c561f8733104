namespace ZenreVex.Config
{
	using System;
	using global::Common;

	using ZenreVex.Common;
	using ZenreVex.Model;

	using ProtoBuf;

	[Serializable]
	[ProtoContract]
	[ViewModel(typeof(ConfigHandViewViewModel))]
	[Config]
	public partial class ConfigHandView : SingleFileObject<ConfigHandView>
	{
		private static ConfigHandView instance;

		public static ConfigHandView I => instance ?? (instance = new ConfigHandView().Load());

		[ProtoMember(1)]
		public string BackgroundColor;

		[ProtoMember(2)]
		public string SeparatorColor { get; set; }

		[ProtoMember(3)]
		public string UtgColor;

		[ProtoMember(4)]
		public string Utg1Color;

		[ProtoMember(5)]
		public string Utg2Color;

		[ProtoMember(6)]
		public string MpColor;

		[ProtoMember(7)]
		public string Mp1Color;

		[ProtoMember(8)]
		public string Mp2Color;

		[ProtoMember(9)]
		public string COColor;

		[ProtoMember(10)]
		public string BtnColor;

		[ProtoMember(11)]
		public string SBColor;

		[ProtoMember(12)]
		public string BBColor;

		[ProtoMember(13)]
		public string HeartsColor;

		[ProtoMember(14)]
		public string DiamondsColor;

		[ProtoMember(15)]
		public string SpadesColor;

		[ProtoMember(16)]
		public string ClubsColor;

		[ProtoMember(17)]
		public string PotColor;

		[ProtoMember(18)]
		public string InfoColor;

		[ProtoMember(19)]
		public string GroupColor;

		[ProtoMember(20)]
		public string ActionSeparator { get; set; }

		[ProtoMember(21)]
		public bool AmountInDollars;

		/// <summary>
		/// IsRequired makes protobuf-net write this flag even when it is false.
		/// </summary>
		[ProtoMember(22, IsRequired = true)]
		public bool AmountInBB;

		[ProtoMember(23)]
		public bool ToNotShowAmount;

		[ProtoMember(24)]
		public bool IsSpaceInAction;

		[ProtoMember(25)]
		public double ActionFontSize;

		[ProtoMember(26)]
		public double PotFontSize;

		[ProtoMember(27)]
		public double GroupFontSize;

		[ProtoMember(28)]
		public double InfoFontSize;

		[ProtoMember(29, IsRequired = true)]
		public bool IsAllActionInOneRow;

		[ProtoMember(30)]
		public bool IsOneActionRoundInOneRow;

		[ProtoMember(31)]
		public bool IsEveryActionInOneRow;

		[ProtoMember(32)]
		public bool IsPotUnderBoardCards;

		[ProtoMember(33)]
		public bool IsPotInScopes;

		[ProtoMember(34)]
		public bool IsGroupAboveBoardCards;

		[ProtoMember(35, IsRequired = true)]
		public bool IsHerosActionBold;

		[ProtoMember(36)]
		public double HerosActionFontSize;

		[ProtoMember(37)]
		public bool IsPotAboveBoardCards;

		[ProtoMember(38)]
		public bool IsGroupUnderBoardCards;

		/// <summary>
		/// Derived and not serialized: true only when IsGroupAboveBoardCards and
		/// IsGroupUnderBoardCards are both false; if either is set it is false.
		/// </summary>
		public bool IsGroupToTheLeftOfCards => !this.IsGroupAboveBoardCards && !this.IsGroupUnderBoardCards;

		[ProtoMember(39)]
		public string CardsAbbreviationForeground;

		[ProtoMember(40)]
		public bool ShowBlindsLevelBeforeCards;

		[ProtoMember(41, IsRequired = true)]
		public bool ShowAnte;

		[ProtoMember(42, IsRequired = true)]
		public bool AutoReplay;

		/// <summary>
		/// Like ActionLeftMargin, PreflopActionMinWidth and PotLeftMargin, this field has no
		/// ProtoMember, so protobuf-net neither saves nor restores it, and it keeps whatever the
		/// running code assigns.
		/// </summary>
		public double CardLeftMargin;

		public double ActionLeftMargin;

		/// <summary>
		/// Tag numbers identify members in stored data, so existing numbers must not be reused or
		/// changed; a new member takes the next free one, here 47.
		/// </summary>
		[ProtoMember(43)]
		public double CardsWidth;

		public double PreflopActionMinWidth;

		[ProtoMember(44)]
		public bool ShowEffStacksize;

		public double PotLeftMargin;

		[ProtoMember(45)]
		public double StacksizeFontSize;

		[ProtoMember(46)]
		public string StraddleColor;

		public string GetActionForeground(Poker.Positions position)
		{
			// Each listed Positions value maps to one color field; for example, BTN returns
			// BtnColor. Any other value throws ArgumentOutOfRangeException, so a position added to
			// the enum needs its own case here.
			switch (position)
			{
				case Poker.Positions.UTG:
					return this.UtgColor;

				case Poker.Positions.UTG1:
					return this.Utg1Color;

				case Poker.Positions.UTG2:
					return this.Utg2Color;

				case Poker.Positions.MP:
					return this.MpColor;

				case Poker.Positions.MP1:
					return this.Mp1Color;

				case Poker.Positions.MP2:
					return this.Mp2Color;

				case Poker.Positions.CO:
					return this.COColor;

				case Poker.Positions.BTN:
					return this.BtnColor;

				case Poker.Positions.SB:
					return this.SBColor;

				case Poker.Positions.BB:
					return this.BBColor;

				case Poker.Positions.Straddle:
					return this.StraddleColor;

				default:
					throw new ArgumentOutOfRangeException(nameof(position));
			}
		}

		public string GetCardBackground(Poker.Suits suit)
		{
			// Maps each of the four suits to its color string; any other value throws.
			switch (suit)
			{
				case Poker.Suits.Hearts:
					return this.HeartsColor;

				case Poker.Suits.Diamonds:
					return this.DiamondsColor;

				case Poker.Suits.Spades:
					return this.SpadesColor;

				case Poker.Suits.Clubs:
					return this.ClubsColor;

				default:
					throw new ArgumentOutOfRangeException(nameof(suit));
			}
		}
	}
}
