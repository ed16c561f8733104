/*
 * Shows a table cell's text in a WPF Border, either as a read-only TextBlock or as an editable
 * TextBox. The control swaps between the two whenever the view model's IsInEditMode changes. The
 * view model comes from DataContext and is cached on first read. Its PropertyChanged handler is
 * attached on init and load, detached on unload, and moved to the new view model when DataContext
 * is replaced. On leaving edit mode, the TextBox text is written back to the view model before the
 * TextBlock is built. CellStyle is a protobuf-serialized bundle of font, alignment and background
 * settings for a cell.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.PopupHudEditor
{
    public class TextCellContentViewManual : Border
    {
        TextCellContentViewModel _textCellContentViewModel;
        StatsTableCellViewModel _statsTableCellViewModel;

        /// <summary>
        /// Stays null, and is retried on the next read, while DataContext is not a
        /// TextCellContentViewModel. Once cached, it changes only when OnPropertyChanged overwrites
        /// the field.
        /// </summary>
        TextCellContentViewModel textCellContentViewModel
        {
            get
            {
                if (_textCellContentViewModel == null)
                    _textCellContentViewModel = this.DataContext as TextCellContentViewModel;
                return _textCellContentViewModel;
            }
        }

        StatsTableCellViewModel statsTableCellViewModel
        {
            get
            {
                // Reads the DataContext of the element two levels up the visual tree, and caches
                // it after the first non-null result.
                if (_statsTableCellViewModel == null)
                    _statsTableCellViewModel = (VisualTreeHelper.GetParent((VisualTreeHelper.GetParent(this) as FrameworkElement)) as FrameworkElement).DataContext as StatsTableCellViewModel;
                return _statsTableCellViewModel;
            }
        }

        protected override void OnInitialized(EventArgs e1)
        {
            base.OnInitialized(e1);
            // Relies on DataContext already holding the view model when initialization runs, since
            // the getter is dereferenced directly.
            if (textCellContentViewModel.IsInEditMode)
                BuildSimpleTextBox();
            else
                BuildTextBlockAndSetBindings();

            this.VerticalAlignment = textCellContentViewModel.VerticalAlignment;
            this.HorizontalAlignment = textCellContentViewModel.HorizontalAlignment;

            textCellContentViewModel.PropertyChanged += textCellContentViewModel_PropertyChanged;
            this.Unloaded += TextCellContentViewManual_Unloaded;
            // Loaded removes the handler before adding it, so a control that is unloaded and
            // loaded again ends up with exactly one subscription.
            this.Loaded += TextCellContentViewManual_Loaded;
            Background = Brushes.Transparent;
        }

        void textCellContentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TextCellContentViewModel.HorizontalAlignment))
                this.HorizontalAlignment = textCellContentViewModel.HorizontalAlignment;
            else if (e.PropertyName == nameof(TextCellContentViewModel.VerticalAlignment))
                this.VerticalAlignment = textCellContentViewModel.VerticalAlignment;
            else if (e.PropertyName == nameof(TextCellContentViewModel.IsInEditMode))
                onEditModeChanged(textCellContentViewModel.IsInEditMode);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Reacts only to a swap from one TextCellContentViewModel to another. A change to or
            // from null or another type is not handled here.
            if (e.Property == FrameworkElement.DataContextProperty
                && e.NewValue != e.OldValue
                && e.OldValue is TextCellContentViewModel
                && e.NewValue is TextCellContentViewModel
            )
            {
                (e.OldValue as TextCellContentViewModel).PropertyChanged -= textCellContentViewModel_PropertyChanged;
                // Saves any edit in progress into the outgoing view model. Clearing Child stops
                // the rebuild below from copying that text into the new view model.
                if (this.Child is TextBox)
                {
                    (e.OldValue as TextCellContentViewModel).Text = (this.Child as TextBox).Text;
                    this.Child = null;
                }
                // Overwrites the cache so the getter returns the new view model instead of the old
                // one.
                this._textCellContentViewModel = e.NewValue as TextCellContentViewModel;
                if (textCellContentViewModel.IsInEditMode)
                    BuildSimpleTextBox();
                else
                    BuildTextBlockAndSetBindings();
                textCellContentViewModel.PropertyChanged += textCellContentViewModel_PropertyChanged;
            }
        }

        void TextCellContentViewManual_Loaded(object sender, RoutedEventArgs e)
        {
            textCellContentViewModel.PropertyChanged -= textCellContentViewModel_PropertyChanged;
            textCellContentViewModel.PropertyChanged += textCellContentViewModel_PropertyChanged;
        }

        void TextCellContentViewManual_Unloaded(object sender, RoutedEventArgs e)
        {
            textCellContentViewModel.PropertyChanged -= textCellContentViewModel_PropertyChanged;
        }

        void onEditModeChanged(bool isInEditMode)
        {
            if (isInEditMode)
                BuildSimpleTextBox();
            else
                BuildTextBlockAndSetBindings();
        }

        void BuildSimpleTextBox()
        {
            TextBoxNoMenu tb = BuildTextBox();

            this.Child = tb;
            tb.Loaded += tb_Loaded;
            tb.LostFocus += tb_LostFocus;
        }

        /// <summary>
        /// An empty or whitespace-only text leaves the Border with no child, so nothing is shown.
        /// </summary>
        void BuildTextBlockAndSetBindings()
        {
            if (this.Child is TextBox)
                textCellContentViewModel.Text = (this.Child as TextBox).Text;

            if (string.IsNullOrWhiteSpace(textCellContentViewModel.Text))
            {
                this.Child = null;
            }
            else
            {
                TextBlock res = new TextBlock();
                // Both bindings resolve against the inherited DataContext, the view model. Text is
                // OneWay because edits flow back only through the copy from the TextBox above.
                res.SetBinding(FontOptions.ValueProperty, new Binding("FontOptions.Value"));
                res.SetBinding(TextBlock.TextProperty, new Binding("Text") {Mode = BindingMode.OneWay});
                this.Child = res;
            }
        }

        void tb_Loaded(object sender, RoutedEventArgs e)
        {
            var tb = (TextBox) sender;
            tb.Focus();
            // A non-null EditableCharBuf means editing began with typed characters, which
            // BuildTextBox appended to the text. The caret goes after them, and the buffer is
            // cleared so a later rebuild does not append them again.
            if (textCellContentViewModel.EditableCharBuf != null)
            {
                tb.CaretIndex = tb.Text.Length;
                textCellContentViewModel.EditableCharBuf = null;
                return;
            }
            // Otherwise the caret goes to the character under the mouse. For example, a click on
            // the third character gives index 2. A result of -1, meaning no character is under the
            // pointer, leaves the caret where it is.
            if (tb.GetCharacterIndexFromPoint(Mouse.GetPosition(tb), true) >= 0)
                tb.CaretIndex = tb.GetCharacterIndexFromPoint(Mouse.GetPosition(tb), true);
        }

        void tb_LostFocus(object sender, RoutedEventArgs e)
        {
            // Setting this raises PropertyChanged, which runs onEditModeChanged(false) and then
            // BuildTextBlockAndSetBindings. That call copies this TextBox's text into the view
            // model and replaces the child. The handler is then detached from the discarded
            // TextBox.
            textCellContentViewModel.IsInEditMode = false;

            (sender as TextBox).LostFocus -= tb_LostFocus;
        }

        TextBoxNoMenu BuildTextBox()
        {
            var tb = new TextBoxNoMenu()
            {
                Background = Brushes.Transparent,
                Padding = new Thickness(0),
                BorderThickness = new Thickness(0),
                Text = textCellContentViewModel.Text + textCellContentViewModel.EditableCharBuf,
                TextWrapping = TextWrapping.WrapWithOverflow,
            };
            tb.SetBinding(FontOptions.ValueProperty, new Binding("FontOptions.Value"));

            tb.PreviewKeyDown += (s, e) =>
            {
                // An arrow key with the caret at the very end moves keyboard focus to the first
                // focusable IKeyboardScope ancestor. Losing focus then ends editing through
                // tb_LostFocus.
                if (e.Key.IsArrow())
                {
                    if (tb.CaretIndex == tb.Text.Length)
                    {
                        var scope = tb.FindParentsWithDataContext<IKeyboardScope>()
                            .FirstOrDefault(x => x.Focusable);
                        if (scope != null)
                            Keyboard.Focus(scope);
                    }
                }
            };

            tb.KeyDown += (s, e) =>
            {
                // Ctrl+Enter appends a newline at the end of the text, not at the caret. It
                // returns early so the plain Return branch below does not end editing.
                if (Keyboard.Modifiers == ModifierKeys.Control
                    && e.Key == Key.Return
                )
                {
                    tb.Text += "\n";
                    tb.CaretIndex = tb.Text.Length + 1;
                    return;
                }

                // Enter and Escape both end editing by moving focus away. Either way, the typed
                // text is kept, because the LostFocus path copies it back.
                if (e.Key == Key.Return
                    || e.Key == Key.Escape
                    )
                {
                    var scope = tb.FindParentsWithDataContext<IKeyboardScope>()
                        .FirstOrDefault(x => x.Focusable);
                    if (scope != null)
                        Keyboard.Focus(scope);
                    else//no scope = no focus in = should stop editing anyway
                    {
                        textCellContentViewModel.IsInEditMode = false;
                    }
                }
            };

            return tb;
        }
    }

    /// <summary>
    /// The ProtoMember numbers are the wire tags. Changing or reusing one stops previously
    /// serialized styles from reading back into the same field.
    /// </summary>
    [ProtoContract]
    public class CellStyle
    {
        [ProtoMember(1)]
        public Templatable<FontOptions> FontOptions;
        [ProtoMember(2)]
        public VerticalAlignment VerticalAlignment;
        [ProtoMember(3)]
        public HorizontalAlignment HorizontalAlignment;
        [ProtoMember(4)]
        public Templatable<CellBackground> Background;
    }
}
