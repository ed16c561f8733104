/*
 * A templated control that holds IsExpanded, two content templates and Title as dependency
 * properties for its control template to bind to. When a template is applied, it looks for a Popup
 * part named PART_popup. If that part exists, IsExpanded is set back to false whenever the popup
 * closes, so the flag stays in step with the visible popup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZenreVex.Common
{
	public class ExpandableDialog : Control
	{
		/// <summary>
		/// Holds the popup from the applied template. It stays null when the template has no
		/// PART_popup, and then closing has no effect on IsExpanded.
		/// </summary>
		private Popup _popup;

		public static readonly DependencyProperty IsExpandedProperty;
		public static readonly DependencyProperty ExpandedContenTemplateProperty;
		public static readonly DependencyProperty ContractContentTemplateProperty;
		public static readonly DependencyProperty TitleProperty;


		
		/// <summary>
		/// Registers the four properties once per type. Each defaults to false or null and has no
		/// change callback, so setting one only notifies bindings.
		/// </summary>
		static ExpandableDialog() {

			IsExpandedProperty = DependencyProperty.Register(
			 "IsExpanded",
			 typeof(bool),
			 typeof(ExpandableDialog),
			 new PropertyMetadata(default(bool)));

			ExpandedContenTemplateProperty = DependencyProperty.Register(
			"ExpandedContenTemplate",
			typeof(DataTemplate),
			typeof(ExpandableDialog),
			new PropertyMetadata(null));

			ContractContentTemplateProperty = DependencyProperty.Register(
			"ContractContentTemplate",
			typeof(DataTemplate),
			typeof(ExpandableDialog),
			new PropertyMetadata(null));

			TitleProperty = DependencyProperty.Register(
			"Title",
			typeof(string),
			typeof(ExpandableDialog),
			new PropertyMetadata(null));
		}

		public bool IsExpanded {
			get {
				return (bool)GetValue(IsExpandedProperty);
			}
			set {
				SetValue(IsExpandedProperty, value);
			}
		}

		public DataTemplate ExpandedContenTemplate {
			get {
				return (DataTemplate)GetValue(ExpandedContenTemplateProperty);
			}
			set {
				SetValue(ExpandedContenTemplateProperty, value);
			}
		}

		public DataTemplate ContractContentTemplate {
			get {
				return (DataTemplate)GetValue(ContractContentTemplateProperty);
			}
			set {
				SetValue(ContractContentTemplateProperty, value);
			}
		}

		public string Title {
			get {
				return (string)GetValue(TitleProperty);
			}
			set {
				SetValue(TitleProperty, value);
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The as-cast gives null both when the part is missing and when it is some other
			// element type.
			_popup = GetTemplateChild("PART_popup") as Popup;
			if(_popup != null)
			{
				_popup.Closed += Closed;
			}
		}

		private void Closed(object sender, System.EventArgs e)
		{
			this.IsExpanded = false;
		}

	}
}
