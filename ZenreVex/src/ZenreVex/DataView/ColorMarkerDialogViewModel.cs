/*
 * Holds the color marker picked for one player and writes it through the marker provider when the
 * parent window closes. Every set of ColorMarker raises a property change, which _dataChanged
 * turns into the ColorMarkerChanged event. _originColorMarker is the value compared against on
 * close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class ColorMarkerDialogViewModel : ObservableObject, IParentWindowClosingObserver
	{
		private NicknameRoom _player;
		private GameTypeOption _gameType;

		public NicknameRoom Player
		{
			get => _player;
			set => _player = value;
		}

		public GameTypeOption GameType
		{
			get => _gameType;
			set => _gameType = value;
		}

		private Action<ColorMarker> _colorMarkerChanged;
		public event Action<ColorMarker> ColorMarkerChanged
		{
			add => _colorMarkerChanged += value;
			remove => _colorMarkerChanged -= value;
		}

		private ColorMarker _colorMarker;
		private IColorMarkersProvider _colorMarkersProvider;
		private ColorMarker _originColorMarker;
		public ColorMarker ColorMarker
		{
			get => _colorMarker;
			set
			{
				_colorMarker = value;
				RaisePropertyChanged(nameof(ColorMarker));
			}
		}

		private List<ColorMarker> _availableColorMarkers;
		public List<ColorMarker> AvailableColorMarkers
		{
			get => _availableColorMarkers;
			set => _availableColorMarkers = value;
		}
		
		public void OnParentWindowClosing()
		{
			// && binds tighter than ||, so the marker is saved when one is newly set or its Id
			// differs from the original, and a null current marker is never written. With origin
			// null and current Id 3 it is saved; with origin Id 3 and current Id 3 it is skipped.
			bool checkMarker = _originColorMarker == null && ColorMarker != null || _originColorMarker != null && ColorMarker != null && !_originColorMarker.Id.Equals(ColorMarker.Id);

			if (checkMarker)
				_colorMarkersProvider.SetMarker(Player, ColorMarker);
		}
		
		private void _dataChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ColorMarker))
				_colorMarkerChanged?.Invoke(ColorMarker);
		}
	}
}
