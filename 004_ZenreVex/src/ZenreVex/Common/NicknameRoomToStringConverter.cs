namespace ZenreVex.Common
{
	using System;
	using System.Globalization;
	using global::Common;
	using Poker;

	/// <summary>
	/// A player as the player dialog shows him: his nickname and his room's abbreviation, as the search dialog lists
	/// players (NicknameRoom has no text of its own); any other value (an alias) as its text.
	/// </summary>
	public class NicknameRoomToStringConverter : MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is NicknameRoom player)
				return $"{player.Nickname} ({player.Room.ToAbbreviation()})";

			return value?.ToString();
		}
	}
}
