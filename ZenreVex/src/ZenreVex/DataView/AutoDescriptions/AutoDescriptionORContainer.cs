/*
 * An Expander that pins its parent window through PinableWindowHelper each time it is expanded.
 * Expansions before the control is loaded, or with no parent window, pin nothing.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView.AutoDescriptions
{
	public class AutoDescriptionORContainer : Expander
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnExpanded()
		{
			base.OnExpanded();
			if (IsLoaded)
			{
				var parentWindow = this.FindParentWindow();
				if (parentWindow != null)
					PinableWindowHelper.PinIfPinable(parentWindow);
			}
		}
	}
}
