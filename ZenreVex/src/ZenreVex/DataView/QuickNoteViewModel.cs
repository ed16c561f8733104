/*
 * Wraps one QuickNote for editing, holding a copy of its text that is written back only when
 * GetModel is called.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class QuickNoteViewModel : ViewModelBase<QuickNote>
    {
        private string text;

        public QuickNoteViewModel(QuickNote model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(QuickNote model)
        {
            Text = model.Text;
        }

        /// <summary>
        /// Writes into the model that is passed in and returns that same object, not a new one.
        /// </summary>
        public override QuickNote GetModel(QuickNote model)
        {
            model.Text = Text;
            return model;
        }

        public string Text
        {
            get { return text; }
            // Raises the change event on every set, even when the value is unchanged.
            set
            {
                text = value;
                RaisePropertyChanged("Text");
            }
        }
    }
}
