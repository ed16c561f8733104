/*
 * Exposes the color markers of a ConfigColorMarkers as an editable list view model and writes the
 * list back into a model on request.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public class ConfigColorMarkersViewModel:ConfigViewModelBase<ConfigColorMarkers>
    {
        public ConfigColorMarkersViewModel(ConfigColorMarkers model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        public override void SetModel(ConfigColorMarkers model)
        {
            // Each call wraps the model's markers in a new list view model with its own new
            // UndoRedoManager, so undo history does not carry over between calls.
            ColorMarkers = new ListViewModel<ColorMarker,ColorMarkerViewModel>(model.ColorMarkers, new UndoRedoManager(), x=>new ColorMarkerViewModel(x));
        }

        public override ConfigColorMarkers GetModel(ConfigColorMarkers model)
        {
            // Overwrites the markers of the passed model with the current list and returns that
            // same instance.
            model.ColorMarkers = ColorMarkers.GetModel();
            return model;
        }

        public ListViewModel<ColorMarker, ColorMarkerViewModel> ColorMarkers
        {
            get { return colorMarkers; }
            set
            {
                colorMarkers = value;
                // Raising the change lets bound views pick up a replaced list.
                RaisePropertyChanged("ColorMarkers");
            }
        }

        private ListViewModel<ColorMarker, ColorMarkerViewModel> colorMarkers;
    }
}
