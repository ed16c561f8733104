/*
 * Works out which color marker to show for a player. A marker the user saved is used only if its
 * Id still exists in the current configuration. Otherwise the player gets one of two defaults,
 * picked by whether the reg helper counts them as a regular for the given game type. SetMarker
 * stores a marker in the repository and publishes ColorMarkerChanged. ReloadRegFishMarkers fills
 * Config and both defaults; the constructor calls it first, so GetMarker has them from the start.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database {
	public class ColorMarkersProvider : IColorMarkersProvider {
		private ColorMarker defaultMarkerReg;
		private ColorMarker defaultMarkerUnreg;
		private ConfigColorMarkers Config;
		private IRegHelper regHelper;
		private ColorMarkersRepository repository;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetMarker(NicknameRoom player, ColorMarker marker) {
			PlayerColorMarker result = new PlayerColorMarker {
				ColorMarker = marker,
				Player = player
			};
			repository.Save(result);
			Workflow.EventAggregator.GetEvent<ColorMarkerChanged>().Publish(result);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ColorMarkerResult GetMarker(NicknameRoom player, GameTypeOption gametypeToCheckReg) {
			PlayerColorMarker res = repository.Get(player);

			// The saved marker is looked up by Id in the current config, and the config's instance
			// is returned. A marker deleted from the config since it was saved falls through to
			// the defaults.
			ColorMarker marker = res != null ? Config.ColorMarkers.FirstOrDefault(x => x.Id.Equals(res.ColorMarker.Id)) : null;

			if(marker != null) {
				// The flag is false for a user-set marker and true for the defaults returned
				// below.
				return new ColorMarkerResult(marker, false);
			}


			bool isReg = regHelper.IsReg(player.Nickname, player.Room, gametypeToCheckReg);
			ColorMarker result = isReg ? defaultMarkerReg : defaultMarkerUnreg;
			return new ColorMarkerResult(result, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ColorMarker GetMarkerSetByUser(NicknameRoom player) {
			PlayerColorMarker result = repository.Get(player);
			// Unlike GetMarker, this returns the stored marker unchecked against the config, or
			// null when nothing is stored.
			return result?.ColorMarker;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReloadRegFishMarkers(ConfigColorMarkers config) {
			// If the config has no marker of this kind, the built-in default config is used; First
			// throws if even that lacks one.
			defaultMarkerReg = config.ColorMarkers.FirstOrDefault(x => x.IsReg) ??
				new ConfigColorMarkers().Default().ColorMarkers.First(x => x.IsReg);
			defaultMarkerUnreg = config.ColorMarkers.FirstOrDefault(x => !x.IsReg) ??
				new ConfigColorMarkers().Default().ColorMarkers.First(x => !x.IsReg);
			Config = config;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnColorMarkersConfigUpdated(ConfigColorMarkers config) {
			ReloadRegFishMarkers(ConfigColorMarkers.I);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ColorMarkersProvider(ColorMarkersRepository repository, IRegHelper regHelper) {
			ReloadRegFishMarkers(ConfigColorMarkers.I);
			this.repository = repository;
			this.regHelper = regHelper;
		}
	}
}
