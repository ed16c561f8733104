/*
 * Edits the configuration's list of bet sizing options and writes it back, holding the list to at
 * most 63 entries. SetModel wraps the model's options in a BetSizingListViewModel. GetModel copies
 * the edited list back only when it is within the cap. The list view model applies the same cap to
 * adding and pasting, and gives each new or pasted option an IdShort not already used by the
 * list's items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.ObjectCopier;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public class ConfigBetSizingViewModel : ConfigViewModelBase<ConfigBetSizing>
    {
        public ConfigBetSizingViewModel(ConfigBetSizing model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        { }

        public override void SetModel(ConfigBetSizing model)
        {
            // A new UndoRedoManager is created on each call, so undo history starts empty whenever
            // the model is loaded.
            this.BetSizingOptions = new BetSizingListViewModel(model.BetSizingOptions, new UndoRedoManager());
        }

        public override ConfigBetSizing GetModel(ConfigBetSizing model)
        {
            // Over the cap, the dialog is shown and the model keeps its previous options.
            if (BetSizingOptions.Items.Count > 63)
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog(Properties.Config.BetSizingsNotMore63);
            }
            else
            {
                model.BetSizingOptions = this.BetSizingOptions.GetModel();
            }

            return model;
        }

        ListViewModel<BetSizingOption, BetSizingOptionViewModel> betSizingOptions;
        public ListViewModel<BetSizingOption, BetSizingOptionViewModel> BetSizingOptions
        {
            get { return betSizingOptions; }
            set { betSizingOptions = value; this.RaisePropertyChanged("BetSizingOptions"); }
        }
    }

    public class BetSizingListViewModel : ListViewModel<BetSizingOption, BetSizingOptionViewModel>
    {
        public BetSizingListViewModel(List<BetSizingOption> model = null, ZenreVex.Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager = null)
            : base(model, undoRedoManager)
        {
        }

        public override bool AddNewItemCanExecute()
        {
            // Adding is disabled once the list holds 63 items, so a list of 62 still allows one
            // more.
            return base.AddNewItemCanExecute() && Items.Count < 63;
        }

        public override BetSizingOption CreateNewItemModel()
        {
            return new BetSizingOption()
            {
                IdShort = IdHelper.GenerateUniqueShortId(Items.Select(x => x.Model.IdShort).ToList())
            };
        }

        public override void PasteExecute(BetSizingOptionViewModel source)
        {
            var copier = ObjectCopierHelper.GetCopier(typeof(List<BetSizingOption>));
            if (copier == null)
            {
                throw new InvalidOperationException(String.Format("Can't get copier for type \"{0}\"", typeof(List<BetSizingOption>)));
            }
            var list = ZenreVex.Common.Buffer.GetData<List<BetSizingOption>>().Select(copier.Clone).ToList();
            // The whole paste is refused if it would pass the cap: with 60 items, pasting 4 shows
            // the dialog and inserts none.
            if (Items.Count + list.Count > 63)
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog(Properties.Config.BetSizingsNotMore63);
            }
            else
            {
                // The position is incremented before each insert, so pasted items land right after
                // source, or at the end when source is null: with 5 items and no source, they go
                // to indices 5, 6 and so on.
                var insertPosition = source != null ? this.Items.IndexOf(source) : this.Items.Count - 1;
                using (var undoTransaction = new UndoTransaction(this.UndoRedoManager, "PasteExecute"))
                {
                    foreach (var dbModel in list)
                    {
                        // The ids are recomputed from Items on each pass, so they also avoid ids
                        // given to items inserted earlier in this loop.
                        dbModel.IdShort = IdHelper.GenerateUniqueShortId(Items.Select(x => x.Model.IdShort).ToList());
                        insertPosition++;
                        this.InsertItem(this.CreateViewModelInstance(dbModel), insertPosition);
                    }
                }
            }
        }
    }
}
