using System.Collections.ObjectModel;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
   public partial class StatPageViewModel
   {
      /// <summary>A stat page (a tab of a popup) with its items: tables, diagrams, notes, hands and inner popups.</summary>
      public StatPageViewModel(StatPage model, UndoRedoManager undoRedoManager, object parent)
         : base(model, false, parent)
      {
         UndoRedoManager = undoRedoManager;
         selectedItems = new ObservableCollection<ISelectable>();
         _statPageItems = new ObservableCollection<StatPageItemViewModel>();
         InitializeCommands();
         SetModel(model);
      }
   }
}
