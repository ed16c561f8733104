/*
 * Holds a player's nickname, room and hand count. GetCharString ignores its argument and returns
 * the nickname.
 */
using Hand2NoteInterface;

namespace ZenreVex.DataModel
{
	public class PlayerStatisticsDataLight : IGetCharacterticString
	{
		public string          Nickname { get; set; }
		public Poker.Rooms     Room     { get; set; }
		public int             Hands    { get; set; }
		
		public string GetCharString(object obj)
		{
			return this.Nickname;
		}
	}
}
