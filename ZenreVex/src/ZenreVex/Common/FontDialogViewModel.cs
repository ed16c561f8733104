/*
 * Edits a FontOptions model through bindable properties. SetModel copies size, bold and underline
 * in, and wraps the foreground colour in a new ColorPickerViewModel. GetModel writes those same
 * four values back. Every setter except AvailableFontSizes raises PropertyChanged, and the two
 * handlers below pass a model built by GetModel to Changed.
 */
using Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZenreVex.Common
{
	public class FontDialogViewModel : ViewModelBase<FontOptions>, IHaveChangedNotification<FontOptions>
	{
		public event Action<FontOptions> Changed;

		public override void SetModel(FontOptions model)
		{
			this.FontSize = model.FontSize;
			// A fresh picker is built on each SetModel, so an earlier picker instance no longer
			// feeds GetModel.
			this.ForegroundPicker = new ColorPickerViewModel(model.Foreground);
			this.IsBold = model.IsBold;
			this.IsUnderlined = model.IsUnderlined;
		}


		
		public override FontOptions GetModel(FontOptions model)
		{
			// Fills the passed model in place and returns that same instance. ForegroundPicker
			// must already be set, so SetModel has to run first.
			model.FontSize = FontSize;
			model.Foreground = ForegroundPicker.SelectedColor;
			model.IsBold = IsBold;
			model.IsUnderlined = IsUnderlined;

			return model;
		}

		private void OnOptionsChanged(object sender, PropertyChangedEventArgs e) {
			Changed(GetModel());
		}

		private void OnFontChanges(string name) {
			Changed(GetModel());
		}

		

		#region Properties

		
		private List<double> _availableFontSizes;
		public List<double> AvailableFontSizes {
			get {
				return _availableFontSizes;
			}
			set {
				_availableFontSizes = value;
			}
		}
		private double _fontSize;
		public double FontSize {
			get {
				return _fontSize;
			}
			set {
				_fontSize = value;
				base.RaisePropertyChanged("FontSize");
			}
		}
		private ColorPickerViewModel _foregroundPicker;
		public ColorPickerViewModel ForegroundPicker {
			get {
				return _foregroundPicker;
			}
			set {
				_foregroundPicker = value;
				base.RaisePropertyChanged("ForegroundPicker");
			}
		}
		private bool _isBold;
		public bool IsBold {
			get {
				return _isBold;
			}
			set {
				_isBold = value;
				base.RaisePropertyChanged("IsBold");
			}
		}
		private bool _isUnderlined;
		public bool IsUnderlined {
			get {
				return _isUnderlined;
			}
			set {
				_isUnderlined = value;
				base.RaisePropertyChanged("IsUnderlined");
			}
		}
		#endregion
	}
}
