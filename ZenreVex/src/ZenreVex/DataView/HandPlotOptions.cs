/*
 * Protobuf-serialized display settings for a hand plot; ShowStats and ShowBetSizings are marked
 * required, so they are written even when false.
 */
using System;
using ProtoBuf;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public class HandPlotOptions
	{
		[ProtoMember(1)]
		public String HighlightedPlayer;

		[ProtoMember(2, IsRequired = true)]
		public bool ShowStats;

		[ProtoMember(3)]
		public bool IsExpandedView;

		[ProtoMember(4)]
		public bool AmountsInBigBlinds;

		[ProtoMember(5, IsRequired = true)]
		public bool ShowBetSizings;

		[ProtoMember(6)]
		public bool HideNicknames;
	}
}
