/*
 * Wraps any WPF element in an AutoDescriptionORContainer, making it the expander's content and
 * choosing whether it starts expanded; by default it starts collapsed.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.DataView.AutoDescriptions
{
	public static class AutoDescriptionExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static AutoDescriptionORContainer PackIntoAutoDescriptionORContainer(
			this UIElement el,
			bool isExpanded = false)
		{
			var container = new AutoDescriptionORContainer
			{
				Content = el,
				IsExpanded = isExpanded
			};

			return container;
		}
	}
}
