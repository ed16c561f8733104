/*
 * Stores the replayer settings and picks a replayer profile for each poker room, falling back to a
 * default profile directory. The shared instance comes from I, which loads once and then reuses
 * the cached object.
 */
using System;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Poker;
using ZenreVex.Replayer;
using ProtoBuf;

namespace ZenreVex.Config
{
	[Serializable]
	[ProtoContract]
	[AutoView]
	[Config]
	[ViewModelAttribute(typeof(ConfigReplayerViewModel))]
	public class ConfigReplayer : SingleFileObject<ConfigReplayer>
	{
		/// <summary>
		/// Cache behind I; it is null until the first read.
		/// </summary>
		private static ConfigReplayer I_;

		public static ConfigReplayer I
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return I_ ?? (I_ = new ConfigReplayer().Load()); }
		}

		public static string DefaultProfileRootDir = @"\Nova [PS]";

		[ProtoMember(1, IsRequired = true)]
		public bool ShowOpponentsCards;

		[ProtoMember(2, IsRequired = true)]
		public bool ShowBbsInsteadOfAmounts;

		[ProtoMember(3), AutoView(IsIngored = true)]
		public double MiniReplayerWidth;

		/// <summary>
		/// The initializer matches DefaultReplayerWidth, so a new instance starts at 700 before any
		/// values are loaded.
		/// </summary>
		[ProtoMember(4), AutoView(IsIngored = true)]
		public double ReplayerWidth = 700;
		public const int DefaultReplayerWidth = 700;

		/// <summary>
		/// Milliseconds between automatic playback steps, so 1000 is one second.
		/// </summary>
		[ProtoMember(5)]
		public int AutoPlayActionIntervalMs = 1000;

		[ProtoMember(6), AutoView(IsIngored = true)]
		public SerializableDictionary<Rooms, string> ReplayersForRooms = new SerializableDictionary<Rooms, string>();

		[ProtoMember(7, IsRequired = true)]
		public bool ShowHerosCards;

		[ProtoMember(8, IsRequired = true)]
		public bool SynscronizeHUDWithRealGame;

		[ProtoMember(9, IsRequired = true)]
		public bool ReplayerAlwaysOnTop;


		[MethodImpl(MethodImplOptions.NoInlining)]
		public ReplayerProfile GetReplayerProfile(Rooms room)
		{
			// A mapped room whose stored name finds no profile falls back to the default
			// directory, and an unmapped room goes straight to the default.
			if(ReplayersForRooms.ContainsKey(room))
			{
				var result = ReplayerProfileRepository.GetReplayerProfile(ReplayersForRooms[room]) ?? ReplayerProfileRepository.GetReplayerProfile(DefaultProfileRootDir);
				return result;
			}

			return ReplayerProfileRepository.GetReplayerProfile(DefaultProfileRootDir);
		}
	}
}
