/*
 * Edits a statistical expression as text in which filters appear by name rather than by id.
 * SetModel replaces each "(id)" with "(name)", falling back to the id when no filter is found, and
 * GetModel reverses this through StatisticalExpression.ParseNames. Any text change clears
 * IsVerified. VerifyCommand test-evaluates the parsed text, checks the result type against the
 * ShouldBe flags, and stores any failure message in Error.
 */
using System;
using System.Windows.Input;

using Common;
using Common.Helpers;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Properties;

using ConfigLanguage = ZenreVex.Config.ConfigLanguage;

namespace ZenreVex.Common
{
	public class StatisticalExpressionViewModel : ViewModelBase<StatisticalExpression>
	{
		/// <summary>
		/// These result-type requirements are checked only by VerifyCommand.
		/// </summary>
		public bool ShouldBeBoolean;
		public bool ShouldBeDouble;

		private string value;
		private bool isVerified;
		private string error;

		public StatisticalExpressionViewModel(StatisticalExpression model, bool setModel = true, object parent = null) : base(model, setModel, parent)
		{
		}

		public override void SetModel(StatisticalExpression model)
		{
			Value = model.Value;
			foreach (var item in model.FiltersIds)
				Value = Value.Replace("(" + item + ")", "(" + (item.GetFilter()?.Name ?? item.ToString()) + ")");
		}

		public override StatisticalExpression GetModel(StatisticalExpression model)
		{
			var buffer = StatisticalExpression.ParseNames(Value);
			
			model.FiltersIds = buffer.FiltersIds;
			model.Value = buffer.Value;
			
			return model;
		}

		public string Value
		{
			get { return value; }
			set
			{
				// Only a real change resets verification, so assigning the same text keeps an
				// earlier successful check.
				if (this.value != value)
				{
					this.value = value;
					IsVerified = false;
					RaisePropertyChanged();
				}
			}
		}

		public bool IsVerified
		{
			get { return isVerified; }
			set
			{
				isVerified = value;
				// Setting true clears Error, while setting false leaves the current message for
				// the view.
				if (value)
					Error = null;

				RaisePropertyChanged();
			}
		}

		public string Error
		{
			get { return error; }
			set
			{
				error = value;
				RaisePropertyChanged();
			}
		}

		public ICommand VerifyCommand => new RelayCommand(() =>
				{
					StatisticalExpression model;
					
					// Blank text counts as valid without any evaluation.
					if (string.IsNullOrWhiteSpace(Value))
					{
						IsVerified = true;
						return;
					}

					model = StatisticalExpression.ParseNames(Value);
					
					try
					{
						var result = ExpressionHelper.TestEvaluate(model);

						if (ShouldBeBoolean && !(result is bool))
						{
							Error = Properties.Config.ExpressionResultShouldBeBool;
							IsVerified = false;
							return;
						}

						double doubleResult;

						// The numeric check goes through the result's string form, so any result
						// whose ToString parses as a double passes.
						if (ShouldBeDouble && !double.TryParse(result.ToString(), out doubleResult))
						{
							Error = Properties.Config.ExpressionResultShouldBeNumeric;
							IsVerified = false;
							return;
						}

						IsVerified = true;
					}
					catch (Exception e)
					{
						Error = e.Message;
						IsVerified = false;
					}
				});

		public ICommand OpenHelpCommand => new RelayCommand(OpenHelpExecute);

		public void OpenHelpExecute()
		{
			var url = ((ConfigLanguage.I.Language == Languages.Русский) ? "http://help.example/Help/Index/ExpressionSyntax" : "http://help.example/Help/Index/ExpressionSyntax");
			UrlHelper.OpenUrl(url, LogSessions.Main);
		}
	}
}
