namespace ZenreVex.Config
{
	using global::Common;

	public partial class ConfigHandView : IHasDefault<ConfigHandView>
	{
		/// <summary>
		/// Nothing saved yet: light actions on a dark ground, the hero's bold, four-colour cards, the amounts in big
		/// blinds and all actions of a street in one row (the settings' IsRequired switches, which are stored even when
		/// off, are the ones on). The colours and sizes are assumed; the hand view's fonts need sizes above zero.
		/// </summary>
		public ConfigHandView Default()
		{
			// Every position, Straddle included, gets this one action colour, so
			// GetActionForeground returns the same string for any seat until the user picks
			// others.
			const string action = "#FFE0E0E0";
			// Fields not listed keep the language defaults: false for the other layout and amount
			// switches, zero for the margins and PreflopActionMinWidth.
			return new ConfigHandView
			{
				BackgroundColor = "#FF303030",
				SeparatorColor = "#40FFFFFF",
				ActionSeparator = ", ",
				UtgColor = action, Utg1Color = action, Utg2Color = action, MpColor = action, Mp1Color = action, Mp2Color = action,
				COColor = action, BtnColor = action, SBColor = action, BBColor = action, StraddleColor = action,
				HeartsColor = "#FFC62828",
				DiamondsColor = "#FF1565C0",
				SpadesColor = "#FF424242",
				ClubsColor = "#FF2E7D32",
				CardsAbbreviationForeground = "#FFFFFFFF",
				PotColor = "#FFFFC107",
				InfoColor = "#FFB0B0B0",
				GroupColor = "#FF80CBC4",
				AmountInBB = true,
				IsAllActionInOneRow = true,
				IsHerosActionBold = true,
				ShowAnte = true,
				AutoReplay = true,
				ActionFontSize = 12,
				HerosActionFontSize = 12,
				PotFontSize = 12,
				GroupFontSize = 11,
				InfoFontSize = 11,
				StacksizeFontSize = 11,
				CardsWidth = 20
			};
		}
	}
}
