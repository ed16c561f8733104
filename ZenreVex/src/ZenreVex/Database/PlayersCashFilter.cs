/*
 * Describes a players-list filter for cash games as eight numeric ranges. It reports whether the
 * filter still equals the pass-everything state built by its constructor.
 */
using System;
using ProtoBuf;
using ZenreVex.Common;


namespace ZenreVex.Database
{
    [ProtoContract()]
    public class PlayersCashFilter
    {
	    [ProtoMember(1)] public Range HandsRange;
	    [ProtoMember(2)] public Range VpipRange;
	    [ProtoMember(3)] public Range PfrRange;
	    [ProtoMember(4)] public Range WonRange;
	    [ProtoMember(5)] public Range WonEvRange;
        [ProtoMember(6)] public Range WinRateRange;
	    [ProtoMember(7)] public Range EvWinRateRange;
	    [ProtoMember(8)] public Range WonFromHeroRange;

		/// <summary>The filter that lets every player through (IsDefault): any hands, vpip and pfr, winnings and win rates.</summary>
		public PlayersCashFilter()
		{
			HandsRange = Range.ZeroToInf;
			VpipRange = Range.ZeroTo100;
			PfrRange = Range.ZeroTo100;
			// Money and win-rate ranges can be negative, so they span both infinities.
			WonRange = new Range(double.NegativeInfinity, double.PositiveInfinity);
			WonEvRange = new Range(double.NegativeInfinity, double.PositiveInfinity);
			WinRateRange = new Range(double.NegativeInfinity, double.PositiveInfinity);
			EvWinRateRange = new Range(double.NegativeInfinity, double.PositiveInfinity);
			WonFromHeroRange = new Range(double.NegativeInfinity, double.PositiveInfinity);
		}

		public bool IsDefault()
        {
			// True only when each of the eight ranges still has its constructor value. For
			// example, narrowing VpipRange to 20..40 makes IsFrom0To100 false, and the method
			// returns false.
			if (HandsRange.IsZeroToInf && 
	            VpipRange.IsFrom0To100 && 
	            PfrRange.IsFrom0To100 && 
	            WonRange.IsInfToInf && 
	            WonEvRange.IsInfToInf &&
                WinRateRange.IsInfToInf &&
                EvWinRateRange.IsInfToInf)
			{
				return WonFromHeroRange.IsInfToInf;
			}
			return false;
        }
	}
}
