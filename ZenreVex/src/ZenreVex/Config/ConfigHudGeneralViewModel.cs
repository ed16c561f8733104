/*
 * Moves general HUD display settings between the stored model and bindable properties for the
 * settings screen. SetModel copies each model value in unchanged. GetModel copies the values back
 * into the passed model and returns it, applying lower bounds only to the two stat gaps.
 * MinScaleRatio is stored as the model's MinHudScaleRatio. AvailableMinScaleRatios is read and
 * written by neither method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Config
{
	public class ConfigHudGeneralViewModel : ConfigViewModelBase<ConfigHudGeneral>
	{
		public ConfigHudGeneralViewModel(ConfigHudGeneral model, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
		}

		public override void SetModel(ConfigHudGeneral model)
		{
			// Values are copied without any check, so gaps below the minimums that GetModel
			// enforces appear here as they were stored.
			MinScaleRatio = model.MinHudScaleRatio;
			HudAreaGapX = model.HudAreaGapX;
			HudAreaGapY = model.HudAreaGapY;
			HideHudIfFolded = model.HideHudIfFolded;
			IsHudLocked = model.IsHudLocked;
			GapBetweenStatsX = model.GapBetweenStatsX;
			GapBetweenStatsY = model.GapBetweenStatsY;
			CustomGapBetweenStats = model.CustomGapBetweenStats;
			HideHudIfHeroFolded = model.HideHudIfHeroFolded;
			EnableHudScaling = model.EnableHudScaling;
			EnableHudBasedOnConvertedHh = model.EnableHudBasedOnConvertedHh;
			UpdateHudOnlyOnHerosAction = model.UpdateHudOnlyOnHerosAction;
            ShowLastShowdown = model.ShowLastShowdown;
        }

		public override ConfigHudGeneral GetModel(ConfigHudGeneral model)
		{
			model.MinHudScaleRatio = MinScaleRatio;
			model.HudAreaGapX = HudAreaGapX;
			model.HudAreaGapY = HudAreaGapY;
			model.HideHudIfFolded = HideHudIfFolded;
			model.IsHudLocked = IsHudLocked;
			// Stat gaps are clamped on save: X below 1 becomes 1 and Y below 3 becomes 3. For
			// example, X 0.5 is saved as 1 and Y 2 as 3, while X 4 and Y 5 pass through unchanged.
			// The view model itself keeps the unclamped values, because this method does not write
			// them back.
			model.GapBetweenStatsX = Math.Max(GapBetweenStatsX, 1);
			model.GapBetweenStatsY = Math.Max(GapBetweenStatsY, 3);
			model.CustomGapBetweenStats = CustomGapBetweenStats;
			model.HideHudIfHeroFolded = HideHudIfHeroFolded;
			model.EnableHudScaling = EnableHudScaling;
			model.EnableHudBasedOnConvertedHh = EnableHudBasedOnConvertedHh;
			model.UpdateHudOnlyOnHerosAction = UpdateHudOnlyOnHerosAction;
            model.ShowLastShowdown = ShowLastShowdown;
            return model;
		}

		/// <summary>
		/// This is the list of ratio choices. Its setter raises no change notification, so a
		/// replaced list is not announced to bindings.
		/// </summary>
		private List<double> _availableMinScaleRatios;
		public List<double> AvailableMinScaleRatios
		{
			get {return _availableMinScaleRatios;}
			set {_availableMinScaleRatios = value;	}
		}

		private double _hudAreaGapX;
		public double HudAreaGapX
		{
			get {return _hudAreaGapX;}
			set {_hudAreaGapX = value; RaisePropertyChanged("HudAreaGapX");}
		}

		private double _hudAreaGapY;
		public double HudAreaGapY
		{
			get {return _hudAreaGapY;}
			set {_hudAreaGapY = value; RaisePropertyChanged("HudAreaGapY");}
		}

		private bool _hideHudIfFolded;
		public bool HideHudIfFolded
		{
			get {return _hideHudIfFolded;}
			set {_hideHudIfFolded = value; RaisePropertyChanged("HideHudIfFolded");}
		}

		private bool _isHudLocked;
		public bool IsHudLocked
		{
			get {return _isHudLocked;}
			set {_isHudLocked = value; RaisePropertyChanged("IsHudLocked");}
		}

		private bool _customGapBetweenStats;
		public bool CustomGapBetweenStats
		{
			get {return _customGapBetweenStats;}
			set {_customGapBetweenStats = value; RaisePropertyChanged("CustomGapBetweenStats");}
		}

		/// <summary>
		/// Holds the gap exactly as edited. It may be below the minimum that GetModel enforces when
		/// saving.
		/// </summary>
		private double _gapBetweenStatsX;
		public double GapBetweenStatsX
		{
			get {return _gapBetweenStatsX;}
			set {_gapBetweenStatsX = value; RaisePropertyChanged("GapBetweenStatsX");}
		}

		private double _gapBetweenStatsY;
		public double GapBetweenStatsY
		{
			get {return _gapBetweenStatsY;}
			set {_gapBetweenStatsY = value; RaisePropertyChanged("GapBetweenStatsY");}
		}

		private bool _hideHudIfHeroFolded;
		public bool HideHudIfHeroFolded
		{
			get {return _hideHudIfHeroFolded;}
			set {_hideHudIfHeroFolded = value; RaisePropertyChanged("HideHudIfHeroFolded");}
		}

		private bool _enableHudScaling;
		public bool EnableHudScaling
		{
			get {return _enableHudScaling;}
			set {_enableHudScaling = value; RaisePropertyChanged("EnableHudScaling");}
		}

		private bool _enableHudBasedOnConvertedHh;
		public bool EnableHudBasedOnConvertedHh
		{
			get {return _enableHudBasedOnConvertedHh;}
			set {_enableHudBasedOnConvertedHh = value; RaisePropertyChanged("EnableHudBasedOnConvertedHh");}
		}

		private bool _updateHudOnlyOnHerosAction;
		public bool UpdateHudOnlyOnHerosAction
		{
			get {return _updateHudOnlyOnHerosAction;}
			set {_updateHudOnlyOnHerosAction = value; RaisePropertyChanged("UpdateHudOnlyOnHerosAction");}
		}

		/// <summary>
		/// Maps to the model's MinHudScaleRatio, which has a different name. No range check is
		/// applied on load or on save.
		/// </summary>
		private double _minScaleRatio;
		public double MinScaleRatio
		{
			get {return _minScaleRatio;}
			set {_minScaleRatio = value; RaisePropertyChanged("MinScaleRatio");}
		}

		private bool _showLastShowdown;
        public bool ShowLastShowdown
        {
			get {return _showLastShowdown;}
			set {_showLastShowdown = value; RaisePropertyChanged("ShowLastShowdown");}
        }
    }
}
