/*
 * Holds a preflop diagram's size and filter for the editor. SizeId and Edge are set together from
 * the allowed-size table: from the model on load, through SetSize, or stepped by the increment and
 * decrement commands. Every change except loading also records the size in ConfigPreflopDiagram as
 * the last created one. GetModel writes SizeId and then lets the base write the filter id.
 */
using System.Windows.Input;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class PreflopDiagramViewModel : FilterContainerViewModel<PreflopDiagramOptions>
    {
        #region Fields

        private readonly UndoRedoManager _undoRedoManager;
        private int sizeId;
        private double edge;

        #endregion

        #region Constructor

        public PreflopDiagramViewModel(PreflopDiagramOptions model, UndoRedoManager undoRedoManager, object parent = null) :
            base(model, undoRedoManager, parent)
        {
            IncrementSizeCommand = new RelayCommand(IncrementSizeExecute);
            DecrementSizeCommand = new RelayCommand(DecrementSizeExecute);
        }

        #endregion

        #region Overrides

        public override PreflopDiagramOptions GetModel(PreflopDiagramOptions model)
        {
            model.SizeId = SizeId;
            return base.GetModel(model);
        }

        public override void SetModel(PreflopDiagramOptions model)
        {
            SizeId = model.SizeId;
            // Edge comes from the size table rather than from the model, so after loading it
            // matches SizeId.
            Edge = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(model.SizeId).Edge;
            base.SetModel(model);
        }

        #endregion
        
        #region Properties

        public int SizeId
        {
            get { return sizeId; }
            set
            {
                sizeId = value;
                RaisePropertyChanged(nameof(SizeId));
            }
        }

        public double Edge
        {
            get { return edge; }
            set
            {
                edge = value;
                RaisePropertyChanged(nameof(Edge));
            }
        }

        #endregion

        #region Commands

        public ICommand IncrementSizeCommand { get; set; }

        public ICommand DecrementSizeCommand { get; set; }

        public void SetSize(PreflopDiagramSize size)
        {
            SizeId = size.Id;
            Edge = size.Edge;
            ConfigPreflopDiagram.I.LastCreatedDiagramSizeId = size.Id;
        }

        /// <summary>
        /// Takes the first entry, in Sizes order, whose edge exceeds Edge. With edges listed as
        /// 100, 150, 200 and Edge at 150 it picks 200; at the largest edge nothing changes.
        /// </summary>
        public void IncrementSizeExecute()
        {
            foreach (PreflopDiagramSize size in PreflopDiagramAllowedSizes.Sizes)
            {
                if (size.Edge > Edge)
                {
                    SizeId = size.Id;
                    Edge = size.Edge;
                    ConfigPreflopDiagram.I.LastCreatedDiagramSizeId = size.Id;
                    break;
                }
            }
        }

        /// <summary>
        /// Scans Sizes from the end for the first edge below Edge. With the same list and Edge at
        /// 150 it picks 100; at the smallest edge nothing changes.
        /// </summary>
        public void DecrementSizeExecute()
        {
            for (int i = PreflopDiagramAllowedSizes.Sizes.Count - 1; i >= 0; i--)
            {
                PreflopDiagramSize size = PreflopDiagramAllowedSizes.Sizes[i];
                if (size.Edge < Edge)
                {
                    SizeId = size.Id;
                    Edge = size.Edge;
                    ConfigPreflopDiagram.I.LastCreatedDiagramSizeId = size.Id;
                    break;
                }
            }
        }

        #endregion
    }
}
