/*
 * Defines a toolbar button control and the view models that supply what is dragged from it into
 * the popup HUD editor. The control exposes IconPath, Title and Command as dependency properties
 * for XAML binding. Each view model subclass implements IDragSource through GetDragData and
 * reaches the undo/redo manager through a delegate given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
	/// <summary>
	/// Interaction logic for AddItemButtonView.xaml
	/// </summary>
	public partial class AddItemButtonView : UserControl
	{
		public AddItemButtonView()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty IconPathProperty = DependencyProperty.Register("IconPath", typeof(string), typeof(AddItemButtonView), new PropertyMetadata(null));
		public string IconPath
		{
			get { return (string) GetValue(IconPathProperty); }
			set { SetValue(IconPathProperty, value); }
		}

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(AddItemButtonView), new PropertyMetadata(null));
		public string Title
		{
			get => (string) GetValue(TitleProperty);
			set { SetValue(TitleProperty, value); }
		}

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(AddItemButtonView), new PropertyMetadata(null));
		public System.Windows.Input.ICommand Command
		{
			get => (System.Windows.Input.ICommand) GetValue(CommandProperty);
			set { SetValue(CommandProperty, value); }
		}
	}

	public abstract class AddItemButtonViewModel : ObservableObject, IDragSource
	{
		/// <summary>
		/// Stored as a delegate; UndoRedoManager invokes it on every read, so each drag uses
		/// whatever manager it returns at that moment.
		/// </summary>
		private readonly Func<UndoRedoManager> getUndoRedoManager;

		public UndoRedoManager UndoRedoManager => getUndoRedoManager();

		public AddItemButtonViewModel(Func<UndoRedoManager> getUndoRedoManager)
		{
			this.getUndoRedoManager = getUndoRedoManager;
		}

		/// <summary>
		/// Subclasses return the object to drop, in most cases a new item view model wrapping a new
		/// model.
		/// </summary>
		public abstract object GetDragData();
	}

	public class AddTabsButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			// The tab item starts at 800 by 600 and wraps a new popup holding one page named "new
			// tab", with popup and item given the same undo/redo manager.
			return new StatPageItemViewModel(new StatPageItem{Bounds = new Rect(0, 0, 800, 600)},
				new PopupViewModel(new Model.Popup{StatPages = new List<StatPage>{new StatPage
				{
					Name = "new tab",
				}}}, UndoRedoManager), UndoRedoManager);

		}

		public AddTabsButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) : base(getUndoRedoManager)
		{
		}
	}

	public class AddNotesContainerButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			// Notes containers start at 400 by 300; the inner view model gets null where the other
			// items pass the undo/redo manager.
			return new StatPageItemViewModel(new StatPageItem{Bounds = new Rect(0, 0, 400, 300)}, new NotesContainerViewModel(new NotesContainer(), null), UndoRedoManager);
		}

		public AddNotesContainerButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) : base(getUndoRedoManager)
		{
		}
	}

	public class AddStatsTableButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			// Reuses the first recently added table size, falling back to TableSize(16, 12) when
			// that list is empty; the new table gets those columns and rows with no cells, inside
			// a StatPageItem without explicit bounds.
			var lastSize = ConfigPopupHudEditor.I.LastAddedTableSizes.FirstOrDefault() ?? new TableSize(16, 12);
			return new StatsTablePageItemViewModel(new StatPageItem(), new StatsTableViewModel(new Model.StatsTable(lastSize.Columns, lastSize.Rows, Array.Empty<StatsTableCell>()), UndoRedoManager), UndoRedoManager);

		}

		public AddStatsTableButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) : base(getUndoRedoManager)
		{
		}
	}

	public class AddPreflopDiagramButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			// Bounds carry NaN width and height instead of a fixed size, and the diagram takes the
			// size id last used when creating a preflop diagram.
			return new PreflopDiagramPageItemViewModel(new StatPageItem
			{
				Bounds = new Rect(0, 0, double.NaN, double.NaN)
			}, new PreflopDiagramViewModel(new PreflopDiagramOptions
			{
				SizeId = ConfigPreflopDiagram.I.LastCreatedDiagramSizeId
			}, UndoRedoManager), UndoRedoManager);

		}

		public AddPreflopDiagramButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) : base(getUndoRedoManager)
		{
		}
	}

	public class AddHandsContainerButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			// Hands containers start as a 600 by 600 square.
			return new StatPageItemViewModel(new StatPageItem
			{
				Bounds = new Rect(0, 0, 600, 600)
			}, new HandsContainerViewModel(new HandsContainer(), UndoRedoManager), UndoRedoManager);
		}

		public AddHandsContainerButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) : base(getUndoRedoManager)
		{
		}
	}

	public class AddPostflopDiagramButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			// Returns what CloneByProto gives for the stored LastPostflopDiagramInfo rather than
			// the config object itself; this is the only subclass here that does not use
			// UndoRedoManager.
			var dragInfo = ConfigPopupHudEditor.I.LastPostflopDiagramInfo;

			var cloneDragInfo = dragInfo.CloneByProto();

			return cloneDragInfo;
		}

		public AddPostflopDiagramButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) : base(getUndoRedoManager)
		{ }
	}
}
