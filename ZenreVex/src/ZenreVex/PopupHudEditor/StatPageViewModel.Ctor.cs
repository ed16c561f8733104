using System.Collections.ObjectModel;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
   public partial class StatPageViewModel
   {
      /// <summary>A stat page (a tab of a popup) with its items: tables, diagrams, notes, hands and inner popups. It may
      /// be selected before its popup listens (the popup selects its first page as it makes them, a mass clone makes its
      /// page selected); whether it has items and what the selection offers to the properties follow its collections.</summary>
      public StatPageViewModel(StatPage model, UndoRedoManager undoRedoManager, object parent)
         : base(model, false, parent)
      {
         // Empty handlers let IsSelected raise Selected and Unselected before anyone subscribes.
         Selected = delegate { };
         Unselected = delegate { };
         UndoRedoManager = undoRedoManager;
         selectedItems = new ObservableCollection<ISelectable>();
         selectedItems.CollectionChanged += OnSelectedItemsChanged;
         _statPageItems = new ObservableCollection<StatPageItemViewModel>();
         _statPageItems.CollectionChanged += OnStatPageItemsChanged;
         InitializeCommands();
         SetModel(model);
         // An empty model adds nothing and raises no CollectionChanged, so the flag is set here.
         IsItemsCollectionEmpty = StatPageItems.Count == 0;
      }
   }
}
