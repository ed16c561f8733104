/*
 * Binds currency conversion settings to an editor and back. SetModel copies the model's euro and
 * pound ratios and main currency into properties that raise change notifications, and GetModel
 * writes them back into a given model. The yuan rate is shown inverted, as US dollars to yuan, and
 * inverted again on save.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
	public class ConfigCurrenciesViewModel : ConfigViewModelBase<ConfigCurrencies>
	{
		public ConfigCurrenciesViewModel(ConfigCurrencies model, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
		}

		private List<Currencies> _availableCurrencies;
		private double _euroToUsdRatio;
		private double _poundToUsdRatio;
		private double _usdToYuanRatio;
		private Currencies _mainCurrency;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetModel(ConfigCurrencies model)
		{
			EuroToUsdRatio = model.EuroToUsdRatio;
			PountToUsdRatio = model.PountToUsdRatio;
			MainCurrency = model.MainCurrency;
			// The model's yuan rate is inverted and rounded to two places. For example, 0.14
			// becomes 1/0.14 = 7.142857, shown as 7.14. A zero in the model gives positive
			// infinity rather than an exception.
			USDToYuanRatio = Math.Round(1.0 / model.YuanToUSDRatio, 2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ConfigCurrencies GetModel(ConfigCurrencies model)
		{
			model.EuroToUsdRatio = EuroToUsdRatio;
			model.PountToUsdRatio = PountToUsdRatio;
			model.MainCurrency = MainCurrency;
			// Inverts the shown rate back, so a load and save round trip can drift: 7.14 is saved
			// as 0.140056, not 0.14.
			model.YuanToUSDRatio = 1.0 / USDToYuanRatio;
			return model;
		}

		/// <summary>
		/// Unlike the other properties, this setter raises no change notification, so a bound view
		/// does not see a replaced list.
		/// </summary>
		public List<Currencies> AvailableCurrencieses
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _availableCurrencies;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_availableCurrencies = value;
			}
		}

		public double EuroToUsdRatio
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _euroToUsdRatio;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_euroToUsdRatio = value;
				RaisePropertyChanged("EuroToUsdRatio");
			}
		}

		public double PountToUsdRatio
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _poundToUsdRatio;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_poundToUsdRatio = value;
				RaisePropertyChanged("PountToUsdRatio");
			}
		}

		public double USDToYuanRatio
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _usdToYuanRatio;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_usdToYuanRatio = value;
				RaisePropertyChanged("USDToYuanRatio");
			}
		}

		public Currencies MainCurrency
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _mainCurrency;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_mainCurrency = value;
				RaisePropertyChanged("MainCurrency");
			}
		}
	}
}
