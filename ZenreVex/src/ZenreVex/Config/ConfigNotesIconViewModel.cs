/*
 * Carries the notes-icon settings, a showdown-only switch and a minimum pot size, between the
 * stored model and bindable properties. Both values are copied unchanged in each direction.
 */
using ZenreVex.Database;

namespace ZenreVex.Config
{
	public class ConfigNotesIconViewModel : ConfigViewModelBase<ConfigNotesIcon>
	{
		public ConfigNotesIconViewModel(ConfigNotesIcon model, bool setModel = true, object parent = null) : base(model, setModel, parent)
		{
		}

		public override void SetModel(ConfigNotesIcon model)
		{
			ToShowOnlyWithShowdown = model.ToShowOnlyWithShowdown;
			MinPotSizeToShowInBB = model.MinPotSizeToShowInBB;
		}
		
		public override ConfigNotesIcon GetModel(ConfigNotesIcon model)
		{
			model.ToShowOnlyWithShowdown = ToShowOnlyWithShowdown;
			model.MinPotSizeToShowInBB = MinPotSizeToShowInBB;
			return model;
		}

		private bool _toShowOnlyWithShowdown;
		public bool ToShowOnlyWithShowdown
		{
			get { return _toShowOnlyWithShowdown; }
			set { _toShowOnlyWithShowdown = value; RaisePropertyChanged("ToShowOnlyWithShowdown"); }
		}

		/// <summary>
		/// No bounds are applied, so zero or negative values are saved exactly as entered.
		/// </summary>
		private double _minPotSizeToShowInBB;
		public double MinPotSizeToShowInBB
		{
			get { return _minPotSizeToShowInBB; }
			set { _minPotSizeToShowInBB = value; RaisePropertyChanged("MinPotSizeToShowInBB"); }
		}
	}
}
