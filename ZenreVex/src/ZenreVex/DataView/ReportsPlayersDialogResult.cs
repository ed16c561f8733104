/*
 * Protobuf-serializable result of the players dialog: either all heroes or one selected player.
 */
using ZenreVex.Poker;
using ProtoBuf;
using System.Windows;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public class ReportsPlayersDialogResult
	{
		[ProtoMember(1)]
		public bool IsAllHeroesSelected;

		[ProtoMember(2)]
		public NicknameRoom SelectedPlayer;
	}
}
