/*
 * Edits the note display settings: font sizes and several colours. SetModel copies a ConfigNotes
 * into view-model properties, wrapping each colour in its own ColorPickerViewModel. GetModel
 * writes the edited values back into a given ConfigNotes. Every property setter except
 * AvailableFontSizes raises a change notification under its own name, so bound controls refresh.
 */
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits ConfigNotes values through the shared ConfigViewModelBase SetModel/GetModel pair.
    /// </summary>
    public class ConfigNotesViewModel : ConfigViewModelBase<ConfigNotes>
    {
        public ConfigNotesViewModel(ConfigNotes model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// Colours are held as picker view models, not raw values; GetModel reads each picker's
        /// SelectedColor back out.
        /// </summary>
        private ColorPickerViewModel _NotesForeground;
        private double _DateFontSize;
        private ColorPickerViewModel _DateForeground;

        private ColorPickerViewModel _Background;
        private ColorPickerViewModel _SeparatorBrush;
        private ColorPickerViewModel _StatNoteMarkerBrush;

        private List<double> _AvailableFontSizes;
        private double _NotesFontSize;
        private FrameworkElement _Preview;

        /// <summary>
        /// Creates a fresh picker for every colour instead of updating the existing ones. Anything
        /// still holding an earlier picker instance stops affecting the result. Each assignment
        /// goes through its setter, so one notification is raised per property.
        /// </summary>
        public override void SetModel(ConfigNotes model)
        {
            NotesForeground = new ColorPickerViewModel(model.NotesForeground);
            NotesFontSize = model.NotesFontSize;
            DateFontSize = model.DateFontSize;
            DateForeground = new ColorPickerViewModel(model.DateForeground);

            Background = new ColorPickerViewModel(model.Background);
            SeparatorBrush = new ColorPickerViewModel(model.SeparatorBrush);
            StatNoteMarkerBrush = new ColorPickerViewModel(model.StatNoteMarkerBrush);
        }

        /// <summary>
        /// Mutates the model passed in and returns that same instance. The picker properties must
        /// already be set, for example by SetModel, because each one is dereferenced here.
        /// </summary>
        public override ConfigNotes GetModel(ConfigNotes model)
        {
            // Only the picker's currently selected colour is stored; any other picker state is not
            // carried into the model.
            model.NotesForeground = NotesForeground.SelectedColor;
            model.NotesFontSize = NotesFontSize;
            model.DateFontSize = DateFontSize;
            model.DateForeground = DateForeground.SelectedColor;

            model.Background = Background.SelectedColor;
            model.SeparatorBrush = SeparatorBrush.SelectedColor;
            model.StatNoteMarkerBrush = StatNoteMarkerBrush.SelectedColor;

            return model;
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no change notification, so a bound view
        /// only sees a list assigned before it reads the value.
        /// </summary>
        public List<double> AvailableFontSizes
        {
            get { return _AvailableFontSizes; }
            set { _AvailableFontSizes = value; }
        }

        public double NotesFontSize
        {
            get
            {
                return _NotesFontSize;
            }

            set
            {
                _NotesFontSize = value;
                RaisePropertyChanged("NotesFontSize");
            }
        }


        public ColorPickerViewModel NotesForeground
        {
            get
            {
                return _NotesForeground;
            }

            set
            {
                _NotesForeground = value;
                RaisePropertyChanged("NotesForeground");
            }
        }

        public double DateFontSize
        {
            get
            {
                return _DateFontSize;
            }

            set
            {
                _DateFontSize = value;
                RaisePropertyChanged("DateFontSize");
            }
        }

        public ColorPickerViewModel DateForeground
        {
            get
            {
                return _DateForeground;
            }

            set
            {
                _DateForeground = value;
                RaisePropertyChanged("DateForeground");
            }
        }

        public ColorPickerViewModel Background
        {
            get
            {
                return _Background;
            }

            set
            {
                _Background = value;
                RaisePropertyChanged("Background");
            }
        }

        public ColorPickerViewModel SeparatorBrush
        {
            get
            {
                return _SeparatorBrush;
            }

            set
            {
                _SeparatorBrush = value;
                RaisePropertyChanged("SeparatorBrush");
            }
        }        

        public ColorPickerViewModel StatNoteMarkerBrush
        {
            get
            {
                return _StatNoteMarkerBrush;
            }

            set
            {
                _StatNoteMarkerBrush = value;
                RaisePropertyChanged("StatNoteMarkerBrush");
            }
        }

        /// <summary>
        /// Not read or written by SetModel or GetModel, so the preview element is never saved into
        /// ConfigNotes.
        /// </summary>
        public FrameworkElement Preview
        {
            get
            {
                return _Preview;
            }

            set
            {
                _Preview = value;
                RaisePropertyChanged("Preview");
            }
        }
    }
}
