/*
 * Lets the user view and change the application language: SetModel loads the stored custom
 * language or the default, GetModel writes it back, and a user change to Language shows a restart
 * notice and saves at once.
 */
namespace ZenreVex.Config
{
	using System.Collections.Generic;
	using Common;
	
	/// <summary>
	/// Model: <see cref="ConfigLanguage"/>
	/// </summary>
	public class ConfigLanguagesViewModel : ConfigViewModelBase<ConfigLanguage>
	{
		/// <summary>
		/// Set only while SetModel assigns Language, so loading a model neither shows the restart
		/// dialog nor saves.
		/// </summary>
		private bool languageChanged;
		private Languages language;
		
		#region Constructor
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public ConfigLanguagesViewModel(ConfigLanguage model, bool setModel = true, object parent = null) :
			base(model, setModel, parent)
		{
		}
		
		#endregion
		
		/// <inheritdoc />
		public override void SetModel(ConfigLanguage model)
		{
			this.languageChanged = true;
			this.Language = model.CustomLanguage ?? LanguageHelper.GetDefaultLanguage();
			this.languageChanged = false;
		}

		public override ConfigLanguage GetModel(ConfigLanguage model)
		{
			// Choosing the default language stores null rather than the value itself.
			if (this.Language == LanguageHelper.GetDefaultLanguage())
				model.CustomLanguage = null;
			else
				model.CustomLanguage = this.Language;
			
			return model;
		}

		public List<Languages> AvailableLanguages => new List<Languages>()
		{
			Languages.English,
			Languages.Русский
		};

		public Languages Language
		{
			get => this.language;
			set
			{
				if (this.language == value)
					return;

				this.language = value;
				this.RaisePropertyChanged(nameof(this.Language));

				// Everything below runs only for user changes, not while loading.
				if (this.languageChanged)
					return;

				global::Common.Workflow.Get<global::Common.IMessageDialogService>().ShowOkDialog("Restart application to apply language");
				this.GetModel().Save();
			}
		}
	}
}
