/*
 * A WPF table cell for the popup HUD editor that builds its visuals in code from a
 * StatsTableCellViewModel found in its DataContext. OnInitialized subscribes to the view model,
 * and ViewModel_PropertyChanged sends each named property to an update method that adds or removes
 * child elements: a content presenter, a background and border Border, highlight and selection
 * marker Borders, and an options marker circle. Two flags record which marker is shown, so that
 * the show and hide methods keep the selection and highlight markers from appearing together. Both
 * subscriptions are removed on Unloaded.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;

namespace ZenreVex.PopupHudEditor
{
	public class StatsTableCellViewManual : SimpleGrid
	{
		/// <summary>
		/// Read once from DataContext and then reused; if DataContext is not a
		/// StatsTableCellViewModel it stays null and the cast is tried again on every access.
		/// </summary>
		StatsTableCellViewModel cachedViewModel;

		StatsTableCellViewModel viewModel
		{
			get
			{
				if (cachedViewModel == null)
					cachedViewModel = DataContext as StatsTableCellViewModel;
				return cachedViewModel;
			}
		}

		Border highlightMarker;
		Border selectionMarker;
		Rectangle displayOptionsMarker;

		ContentPresenter contentPresenter;

		public Border RootBorder;

		bool _highlightMarkerDisplayed;
		bool _selectionMarkerDisplayed;

		static StringOrNullToBrushConverter stringOrNullToBrushConverter = new StringOrNullToBrushConverter();

		/// <summary>
		/// The view model must be present here, since its members are used without null checks.
		/// RecalcState runs before the content presenter exists, so any RootBorder it adds comes
		/// first in child order and draws beneath the content.
		/// </summary>
		protected override void OnInitialized(EventArgs e1)
		{
			base.OnInitialized(e1);
			DragDropController.SetIsDragSource(this, true);
			this.Background = Brushes.Transparent;

			RecalcState();

			this.MinWidth = viewModel.MinWidth;
			this.MinHeight = viewModel.MinHeight;
			viewModel.PropertyChanged += ViewModel_PropertyChanged;
			viewModel.Background.ValueChanged += ViewModel_Background_ValueChanged;
			Unloaded += StatsTableCell_Unloaded;
			DragDropController.SetIsDropTarget(this, true);
			this.AllowDrop = true;

			contentPresenter = new ContentPresenter();
			contentPresenter.Margin = viewModel.Padding;
			this.Children.Add(contentPresenter);
			contentPresenter.Content = viewModel.Content;
			// Copies the rendered size back into the view model each time the layout changes.
			SizeChanged += (a, b) =>
			{
				viewModel.ActualHeight = ActualHeight;
				viewModel.ActualWidth = ActualWidth;
			};
		}

		private void ViewModel_Background_ValueChanged(CellBackgroundViewModel obj)
		{
			RecalcState();
		}

		/// <summary>
		/// Handlers are chosen by property name string, and names that match none of these branches
		/// are ignored.
		/// </summary>
		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "MinWidth")
				this.MinWidth = viewModel.MinWidth;
			else if (e.PropertyName == "MinHeight")
				this.MinHeight = viewModel.MinHeight;
			else if (e.PropertyName == "IsFocused")
				UpdateIsFocused(viewModel.IsFocused);
			else if (e.PropertyName == "IsSelected")
				UpdateIsSelected(viewModel.IsSelected);
			else if (e.PropertyName == "Content")
				UpdateContent(viewModel.Content);
			else if (e.PropertyName == "IsDisplayOptionsMarkerShown")
				UpdateIsDisplayOptionsMarkerShown();
			else if (e.PropertyName == "Padding")
				UpdatePadding();
			else if (e.PropertyName == "IsHighLighted")
				UpdateHighlightedState();
			else if (e.PropertyName == "Background" || e.PropertyName == "BorderThickness")
				RecalcState();
			else if (e.PropertyName == "ColumnSpan" || e.PropertyName == "RowSpan")
			{
				// Changes to the span only repaint the enclosing StatsTableGrid, and nothing
				// happens when the cell has no such ancestor.
				var grid = this.FindParent<StatsTableGrid>();
				if (grid == null)
					return;
				grid.InvalidateVisual();
			}
		}

		void UpdateHighlightedState()
		{
			// Highlighting uses the same filled marker as selection, so clearing IsHighLighted
			// hides that marker even while IsSelected is still true.
			UpdateIsSelected(viewModel.IsHighLighted);
		}

		void UpdatePadding()
		{
			if (contentPresenter != null)
				contentPresenter.Margin = viewModel.Padding;
		}

		void UpdateIsDisplayOptionsMarkerShown()
		{
			if (viewModel.IsDisplayOptionsMarkerShown)
			{
				if (displayOptionsMarker == null)
				{
					displayOptionsMarker = CreateMarkerCircle();
					Children.Add(displayOptionsMarker);
				}
			}
			else
			{
				if (displayOptionsMarker != null)
				{
					Children.Remove(displayOptionsMarker);
					displayOptionsMarker = null;
				}
			}
		}

		/// <summary>
		/// Null content removes the presenter entirely. The next non-null content creates a new
		/// one, appended last, without the Padding margin.
		/// </summary>
		void UpdateContent(ViewModelBase content)
		{
			if (content != null && contentPresenter == null)
			{
				contentPresenter = new ContentPresenter();
				Children.Add(contentPresenter);
			}

			if (content == null && contentPresenter != null)
			{
				Children.Remove(this.contentPresenter);
				contentPresenter = null;
				return;
			}

			if (contentPresenter != null)
				contentPresenter.Content = content;
		}

		void UpdateIsSelected(bool isToShow)
		{
			if (isToShow)
				ShowHighlightMarker();
			else
				HideHighlightMarker();
		}

		void UpdateIsFocused(bool isToShow)
		{
			if (isToShow)
			{
				DisplaySelectionMarker();
			}
			else
			{
				// When focus is lost, the outline marker gives way to the filled marker if the
				// cell is still selected.
				HideSelectionMarker();

				if (viewModel.IsSelected)
					ShowHighlightMarker();
			}
		}

		/// <summary>
		/// With createBackground set this builds the filled highlight marker; without it, the
		/// outline-only selection marker. Z-index 100 draws it above the content, and the binding
		/// keeps its thickness in step with the view model.
		/// </summary>
		Border CreateSelectionMaker(bool createBackground)
		{
			var selectionMarker = new Border()
			{
				BorderThickness = viewModel.SelectionBorderThickness,
				BorderBrush = (SolidColorBrush)FindResource("Accent400"),
				Background = createBackground ? (SolidColorBrush)FindResource("SelectedCellBrush") : null,
				IsHitTestVisible = false
			};
			selectionMarker.SetBinding(Border.BorderThicknessProperty, new Binding()
			{
				Path = new PropertyPath("SelectionBorderThickness"),
				Source = this.DataContext,
				Mode = BindingMode.TwoWay
			});
			Panel.SetZIndex(selectionMarker, 100);
			return selectionMarker;
		}
		Rectangle CreateMarkerCircle()
		{
			// The negative top and right margins of 5 let the 11 by 11 square overhang the cell's
			// top-right corner.
			Rectangle circle = new Rectangle()
			{
				Width = 11,
				Height = 11,
				Margin = new Thickness(0, -5, -5, 0),
				Fill = (SolidColorBrush)FindResource("Accent400"),
				HorizontalAlignment = HorizontalAlignment.Right,
				VerticalAlignment = VerticalAlignment.Top
			};
			if (viewModel.IsDisplayOptionsHidden)
				circle.ToolTip = "Locked";
			else
				circle.ToolTip = new DataView.DisplayOptionsDescriptionView { DisplayOptionsVeiwModel = viewModel.DisplayOptions };
			// Raises this cell's item container to z-index 1000 so the overhanging circle draws
			// over neighbouring cells. This needs an ItemsControl ancestor that generated the
			// container.
			Panel.SetZIndex(this.FindParent<ItemsControl>().ItemContainerGenerator.ContainerFromItem(this.DataContext).Cast<UIElement>(), 1000);

			return circle;
		}

		void RecalcState()
		{
			// The border is needed when the background is set and not "Transparent", or when
			// BorderThickness is non-default. With "Transparent" and a zero thickness, the else
			// branch removes it.
			if ((viewModel?.Background?.Value?.Background != null &&
				viewModel.Background?.Value?.Background != "Transparent") ||
				viewModel.BorderThickness != default)
			{
				if (RootBorder == null)
					RootBorder = new Border();

				if (!Children.Contains(RootBorder))
				{
					// Inserting at the presenter's index places the border behind the content;
					// with no presenter, it goes last.
					int index = Children.Count;
					if (contentPresenter != null && Children.Contains(contentPresenter))
						index = Children.IndexOf(contentPresenter);

					Children.Insert(index, RootBorder);
				}

				RootBorder.SetBinding(Panel.BackgroundProperty, new Binding("Background.Value.Background"));
				RootBorder.SetBinding(Border.BorderBrushProperty, new Binding("Border.Value.BorderBrush")
				{
					Converter = stringOrNullToBrushConverter
				});
				// When only the background triggered the border, a thin 0.2 thickness is used.
				RootBorder.BorderThickness = viewModel.BorderThickness == default ? new Thickness(0.2) : viewModel.BorderThickness;
			}
			else if (RootBorder != null)
			{
				if (Children.Contains(RootBorder))
					Children.Remove(RootBorder);

				RootBorder = null;
			}
		}

		void ShowHighlightMarker()
		{
			// The filled marker is not added while any marker is already shown.
			if (_selectionMarkerDisplayed || _highlightMarkerDisplayed)
				return;

			if (highlightMarker == null)
				highlightMarker = CreateSelectionMaker(true);
			Children.Add(highlightMarker);
			_highlightMarkerDisplayed = true;
		}

		void HideHighlightMarker()
		{
			if (!_highlightMarkerDisplayed || !Children.Contains(highlightMarker))
				return;

			Children.Remove(highlightMarker);
			_highlightMarkerDisplayed = false;
			// Each marker is discarded after it is hidden, so the next show builds a fresh one.
			highlightMarker = null;
		}

		void DisplaySelectionMarker()
		{
			if (_selectionMarkerDisplayed)
				return;

			if (_highlightMarkerDisplayed)
				HideHighlightMarker();
			if (selectionMarker == null)
				selectionMarker = CreateSelectionMaker(false);
			Children.Add(selectionMarker);
			_selectionMarkerDisplayed = true;
		}
		void HideSelectionMarker()
		{
			if (!_selectionMarkerDisplayed || !Children.Contains(selectionMarker))
				return;

			Children.Remove(selectionMarker);
			_selectionMarkerDisplayed = false;
			selectionMarker = null;
		}

		/// <summary>
		/// Detaching both handlers lets the view model stop referencing this unloaded cell.
		/// </summary>
		private void StatsTableCell_Unloaded(object sender, RoutedEventArgs e)
		{
			(viewModel).PropertyChanged -= ViewModel_PropertyChanged;
			viewModel.Background.ValueChanged -= ViewModel_Background_ValueChanged;
		}
	}
}
