/*
 * Content control with a bindable IsLocked flag, false by default, and a command that opens a
 * purchase page in the browser, choosing the English or the other-language address from the
 * current ConfigLanguage setting.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using ZenreVex.Config;

namespace ZenreVex.Common
{
    public class EdgeBorder : ContentControl
    {
        public static readonly DependencyProperty IsLockedProperty = DependencyProperty.Register(nameof(IsLocked), typeof(bool), typeof(EdgeBorder), new PropertyMetadata(false));

		public bool IsLocked
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => (bool) GetValue(IsLockedProperty);
			[MethodImpl(MethodImplOptions.NoInlining)]
			set => SetValue(IsLockedProperty, value);
		}

		public ICommand PurchaseCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => new RelayCommand(() => 
                global::Common.Helpers.UrlHelper.OpenUrl(ConfigLanguage.I.Language == Languages.English ? 
                    "http://www.poker-tools.example/processing?id=4" : "http://www.poker-tools.example/ru/processing?id=4",
                    LogSessions.Main));
		}
	}
}
