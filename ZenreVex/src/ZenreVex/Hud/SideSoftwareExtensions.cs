/*
 * Maps each SideSoftware value to what the HUD needs about it: a short label, the room it serves,
 * whether it is a Pacific or caption tool, and an English or Russian download address. The label
 * and room mappings throw for any value they do not list. The two URL mappings fall back to one
 * fixed address instead of throwing.
 */
using ZenreVex.Common.Providers;
using ZenreVex.Poker;
using System;

namespace ZenreVex.Hud
{
	public static class SideSoftwareExtensions
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string ToAbbr(this SideSoftware ss)
		{
			// Both Pacific values share the label "888C"; a value not listed here, such as
			// FullTiltCaption, throws NotImplementedException.
			switch (ss)
			{
			case SideSoftware.StarsHelper:
				return "SH";
			case SideSoftware.SessionLord:
				return "SL";
			case SideSoftware.PacificCaption:
				return "888C";
			case SideSoftware.PartyCaption:
				return "PC";
			case SideSoftware.IPokerTools:
				return "IPT";
			case SideSoftware.PacificCaption2:
				return "888C";
			case SideSoftware.StarsCaption:
				return "SC";
			case SideSoftware.WPNTools:
				return "WPNTools";
			case SideSoftware.MPNTools:
				return "MPNTools";
			case SideSoftware.TableOptimizer:
				return "TO";
			default:
				throw new NotImplementedException();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool IsPacific(this SideSoftware ss)
		{
			// True only for the two Pacific values.
			if (!(ss == SideSoftware.PacificCaption2 || ss == SideSoftware.PacificCaption))
			{
				return false;
			}
			return true;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool IsCaption(this SideSoftware ss)
		{
			// FullTiltCaption counts as a caption here although ToAbbr and ToRoom throw for it.
			return ss == SideSoftware.PacificCaption2
				|| ss == SideSoftware.PacificCaption
				|| ss == SideSoftware.FullTiltCaption
				|| ss == SideSoftware.StarsCaption;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static Rooms ToRoom(this SideSoftware sideSoftware)
		{
			// Four different tools all map to PokerStars, and both Pacific values map to Pacific.
			switch (sideSoftware)
			{
			case SideSoftware.StarsHelper:
			case SideSoftware.SessionLord:
			case SideSoftware.StarsCaption:
			case SideSoftware.TableOptimizer:
				return Rooms.PokerStars;
			case SideSoftware.PartyCaption:
				return Rooms.PartyPoker;
			case SideSoftware.PacificCaption:
			case SideSoftware.PacificCaption2:
				return Rooms.Pacific;
			case SideSoftware.IPokerTools:
				return Rooms.IPoker;
			case SideSoftware.WPNTools:
				return Rooms.WinningPokerNetwork;
			case SideSoftware.MPNTools:
				return Rooms.Microgaming;
			default:
				// Values with no room mapping throw, so callers must pass only the listed tools.
				throw new NotImplementedException();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string DownloadUrlEn(this SideSoftware ss)
		{
			// English addresses; SessionLord and TableOptimizer use one address for both
			// languages.
			switch (ss)
			{
			case SideSoftware.StarsHelper:
				return ExternalUrlProvider.StarsHelperUrlEn;
			case SideSoftware.SessionLord:
				return ExternalUrlProvider.SessionLordUrl;
			case SideSoftware.IPokerTools:
				return ExternalUrlProvider.IPokerToolsEn;
			case SideSoftware.MPNTools:
				return ExternalUrlProvider.MPNToolsUrlEn;
			case SideSoftware.WPNTools:
				return ExternalUrlProvider.WPNToolsUrlEn;
			case SideSoftware.StarsCaption:
				return ExternalUrlProvider.StarsCaptionUrlEn;
			case SideSoftware.PartyCaption:
				return ExternalUrlProvider.PartyCaptionUrlEn;
			case SideSoftware.PacificCaption:
				return ExternalUrlProvider.PacificCaptionUrlEn;
			case SideSoftware.PacificCaption2:
				return ExternalUrlProvider.PacificCaptionUrlEn;
			case SideSoftware.TableOptimizer:
				return ExternalUrlProvider.TableOptimizerUrl;
			default:
				// Unlisted values get a fixed fallback address instead of an exception.
				return "http://google.com";
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string DownloadUrlRu(this SideSoftware ss)
		{
			// Russian addresses, covering the same cases as the English list; both Pacific values
			// share one address.
			switch (ss)
			{
			case SideSoftware.StarsHelper:
				return ExternalUrlProvider.StarsHelperUrlRu;
			case SideSoftware.SessionLord:
				return ExternalUrlProvider.SessionLordUrl;
			case SideSoftware.IPokerTools:
				return ExternalUrlProvider.IPokerToolsRu;
			case SideSoftware.MPNTools:
				return ExternalUrlProvider.MPNToolsUrlRu;
			case SideSoftware.WPNTools:
				return ExternalUrlProvider.WPNToolsUrlRu;
			case SideSoftware.StarsCaption:
				return ExternalUrlProvider.StarsCaptionUrlRu;
			case SideSoftware.PartyCaption:
				return ExternalUrlProvider.PartyCaptionUrlRu;
			case SideSoftware.PacificCaption:
				return ExternalUrlProvider.PacificCaptionUrlRu;
			case SideSoftware.PacificCaption2:
				return ExternalUrlProvider.PacificCaptionUrlRu;
			case SideSoftware.TableOptimizer:
				return ExternalUrlProvider.TableOptimizerUrl;
			default:
				return "http://google.com";
			}
		}
	}
}
