/*
 * Hyperlink that, when clicked, opens one of two URLs chosen by the current interface language. It
 * uses UrlRu when ConfigLanguage.I.Language is Русский and UrlEn for any other language.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using ZenreVex.Config;

namespace ZenreVex.Common {
    public class LocalizedHyperLinkControl : Hyperlink {
		public static readonly DependencyProperty UrlRuProperty = DependencyProperty.Register("UrlRu", typeof(string), typeof(LocalizedHyperLinkControl), new PropertyMetadata(null));

        public string UrlRu {
            get { return (string)GetValue(UrlRuProperty); }
			set { SetValue(UrlRuProperty, value); }
        }

		public static readonly DependencyProperty UrlEnProperty = DependencyProperty.Register("UrlEn", typeof(string), typeof(LocalizedHyperLinkControl), new PropertyMetadata(null));

		public string UrlEn {
			get { return (string)GetValue(UrlEnProperty); }
			set { SetValue(UrlEnProperty, value); }
		}

		protected override void OnClick() {
			string navigateUri = ConfigLanguage.I.Language == Languages.Русский ? UrlRu : UrlEn;

			// If the URL for the active language is unset, the click does nothing; otherwise
			// Process.Start hands the address to the system.
			if (navigateUri != null)
				Process.Start(navigateUri);
		}
	}
}
