using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ZenreVex.Config
{
	public class ConfigCurrenciesView : UserControl, IComponentConnector
	{
		private bool _contentLoaded;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (_contentLoaded)
				return;
			_contentLoaded = true;
			Uri resourceLocator = new Uri("/ZenreVex;component/config/system/configcurrenciesview.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			_contentLoaded = true;
		}
	}
}
