/*
 * An attached Paragraph property whose change callback replaces the target FlowDocument's content
 * with that single paragraph.
 */
using System.Windows;
using System.Windows.Documents;

namespace ZenreVex.Common
{
	public class FlowDocumentHelper
	{
		public static readonly DependencyProperty ParagraphProperty;

		public static Paragraph GetParagraph(DependencyObject obj)
		{
			return (Paragraph)obj.GetValue(FlowDocumentHelper.ParagraphProperty);
		}

		public static void SetParagraph(DependencyObject obj, Paragraph value)
		{
			obj.SetValue(FlowDocumentHelper.ParagraphProperty, value);
		}

		static FlowDocumentHelper()
		{
			FlowDocumentHelper.ParagraphProperty = DependencyProperty.RegisterAttached("Paragraph", typeof(Paragraph), typeof(FlowDocumentHelper), new PropertyMetadata(null, new PropertyChangedCallback(OnParagraphChanged)));
		}

		/// <summary>
		/// Clears all existing blocks before adding, so setting a new paragraph replaces the
		/// previous content rather than appending to it; GetParagraph returns the value just set.
		/// </summary>
		private static void OnParagraphChanged(DependencyObject obj, DependencyPropertyChangedEventArgs ee)
		{
			FlowDocument flowDocument = obj as FlowDocument;
			flowDocument.Blocks.Clear();
			flowDocument.Blocks.Add(GetParagraph(obj));
		}
	}
}
