/*
 * Protobuf-serializable report filter made of a hand-data filter, a tournament-info filter and a
 * rebuys range. The HitsAll checks let callers skip filtering when nothing would be excluded.
 * HitsTournament tests one tournament summary against the rebuys range and the tournament
 * criteria. Equality and hashing compare all three parts.
 */
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using ProtoBuf;
using System;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public partial class ReportFilter : IEquatable<ReportFilter>
	{
		[ProtoMember(1)]
		public ReportHandDataFilter ReportHandDataFilter;

		[ProtoMember(2)]
		public TournamentInfoFilter TournamentInfoFilter;

		[ProtoMember(3)]
		public Range RebuysRange;



		public bool IsRebuysRangeDefault => RebuysRange.Overlaps(Range.ZeroToInf);

		public bool HitsAllHands()
		{
			return this.ReportHandDataFilter.HitsAllHands() && this.TournamentInfoFilter.HitsAllHands() && this.IsRebuysRangeDefault;
		}

		/// <summary>
		/// The hand-data filter is ignored here, so this can be true while HitsAllHands is false.
		/// </summary>
		public bool HitsAllTournaments()
		{
			return this.IsRebuysRangeDefault && this.TournamentInfoFilter.HitsAllHands();
		}

		/// <summary>
		/// проверяет попадает ли суммарная под данный фильтр
		/// </summary>
		public bool HitsTournament(PlayerTournamentSummary summary, TournamentInfo tournamentInfo)
		{
			if (tournamentInfo == null)
				throw new ArgumentNullException(nameof(tournamentInfo));

			// The rebuys count comes from the summary and the other criteria from tournamentInfo;
			// only tournamentInfo is checked for null.
			return this.RebuysRange.Contains(summary.RebuysCount) && this.TournamentInfoFilter.Hits(tournamentInfo);
		}

		public bool Equals(ReportFilter other)
		{
			if (other == null)
				return false;

			if (object.ReferenceEquals(this, other))
				return true;

			return this.ReportHandDataFilter.Equals(other.ReportHandDataFilter) && this.TournamentInfoFilter.Equals(other.TournamentInfoFilter) && RebuysRange.Equals(other.RebuysRange);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact type must match, so an instance of a subclass never equals a base
			// ReportFilter through this overload.
			if (obj.GetType() != this.GetType()) return false;
			return Equals((ReportFilter)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// The three hashes are folded with multiply-by-397 and XOR, with null parts adding
				// zero; unchecked lets the multiplication wrap instead of throwing.
				return (((this.ReportHandDataFilter != null ? this.ReportHandDataFilter.GetHashCode() : 0) * 397) ^ (this.TournamentInfoFilter != null ? this.TournamentInfoFilter.GetHashCode() : 0)) * 397 ^ (RebuysRange != null ? RebuysRange.GetHashCode() : 0);
			}
		}
	}
}
