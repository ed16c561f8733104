/*
 * A rich text editor for notes that mixes typed text with embedded hand views: a Hand dropped onto
 * it or passed to InsertHand is shown as a HandView inside an InlineUIContainer, placed next to a
 * text position or appended to the first paragraph. After each inserted view loads, the control
 * and its FlowDocument page are widened so the view fits. The IsEmpty dependency property reports
 * changes through the IsEmptyChanged event. IsDirty is raised by drops, key checks and mouse-ups
 * so callers can tell the note was edited. Heroname is handed to every HandView created here.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using Common;
using Size = System.Windows.Size;

namespace ZenreVex.DataView
{
    public class NoteBox : RichTextBox
    {
        #region Constructors

        static NoteBox()
        {
        }

        #endregion
       
        #region Private methods

        private void InterceptKey(object sender, KeyEventArgs e)
        {
           
        }

        #endregion



        #region IsEmpty dependency property

        /// <summary>
        /// Defaults to true; every change goes through OnIsEmptyChanged, which fires
        /// IsEmptyChanged.
        /// </summary>
        public static readonly DependencyProperty IsEmptyProperty =
            DependencyProperty.Register(nameof(IsEmpty), typeof(bool), typeof(NoteBox),
                new PropertyMetadata(true, OnIsEmptyChanged));

        public bool IsEmpty
        {
            get { return (bool)GetValue(IsEmptyProperty); }
            set { SetValue(IsEmptyProperty, value); }
        }

        public event Action<NoteBox> IsEmptyChanged;
        /// <summary>
        /// Returns the first Paragraph among the document's blocks; when there is none the getter
        /// creates one and appends it, so reading this property can change the document.
        /// </summary>
        public Paragraph RootPar
        {
            get
            {
                Paragraph rootPar = null;
                foreach (var block in Document.Blocks)
                {
                    if (block is Paragraph par)
                    {
                        rootPar = par;
                        break;
                    }
                }
                if (rootPar == null)
                {
                    rootPar = new Paragraph();
                    Document.Blocks.Add(rootPar);
                }

                return rootPar;
            }
        }

        /// <summary>
        /// Drops that carry no Hand are ignored. GetPositionFromPoint with snapToText true gives
        /// the text position nearest the cursor, and the hand goes at the next insertion position
        /// after it; at the end of content that can be null, which InsertHand treats as appending
        /// to the first paragraph.
        /// </summary>
        private void Document_Drop(object sender, DragEventArgs e)
        {
            var hand = e.GetDragData<Hand>();
            if (hand == null)
                return;
            var position = GetPositionFromPoint(e.GetPosition(this), true);
            var afterPointer = position.GetNextInsertionPosition(LogicalDirection.Forward);
            InsertHand(hand, afterPointer);

            IsDirty = true;    
        }

        private void Document_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.All;
            e.Handled = true;
        }

        public void InsertHand(Hand hand, TextPointer pointer)
        {
            var handView = new HandView(hand, Heroname);
            var paragraph = new Run();
            // With no usable position the hand goes at the end of the first paragraph behind an
            // empty Run and a line break, and the caret is put in that Run so typing continues on
            // the line above the hand view.
            if (pointer == null || pointer.Paragraph == null)
            {
                RootPar.Inlines.Add(paragraph);
                RootPar.Inlines.Add(new LineBreak());
                RootPar.Inlines.Add(new InlineUIContainer(handView));
                Focus();
                CaretPosition = paragraph.ContentStart;
            }
            else
            {
                // Inside text the hand is placed after the outermost inline that holds the
                // pointer, found by climbing parents while they are Inlines (a Run inside a Bold
                // yields the Bold), because InsertAfter needs a direct child of the paragraph.
                if (pointer.Parent is Inline)
                {
                    var inline = (Inline)pointer.Parent;
                    while (inline.Parent is Inline)
                        inline = (Inline)inline.Parent;
                    pointer.Paragraph.Inlines.InsertAfter(inline, new InlineUIContainer(handView));
                }
                else
                {
                    pointer.Paragraph.Inlines.Add(paragraph);
                    pointer.Paragraph.Inlines.Add(new LineBreak());
                    // Adding a UIElement to an InlineCollection wraps it in an InlineUIContainer.
                    pointer.Paragraph.Inlines.Add(handView);
                    Focus();
                    CaretPosition = paragraph.ContentStart;
                }
            }

            // Width adjustment waits for Loaded; the handler unsubscribes itself so it runs once
            // per view.
            handView.Loaded += HandView_Loaded;
            handView.MouseEnter += HandView_MouseEnter;

            // Any inserted hand makes the note non-empty without looking at the text.
            IsEmpty = false;
        }

        private void HandView_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private void HandView_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as HandView).Loaded -= HandView_Loaded;
            AdjustMinWidthToHandViews();
        }

        /// <summary>
        /// Requests focus through DispatcherHelper at Input priority, then puts the caret at the
        /// end of the first inline of the first block, or at the paragraph's content end if it has
        /// no inlines; nothing else happens if the first block is not a Paragraph.
        /// </summary>
        public void SetCaretAfterFirstBlock()
        {
            DispatcherHelper.Invoke(() => Focus(), DispatcherPriority.Input);
            Paragraph firstPar = Document.Blocks.FirstBlock as Paragraph;
            if (firstPar != null)
                CaretPosition = firstPar.Inlines.FirstInline != null ? firstPar.Inlines.FirstInline.ContentEnd : firstPar.ContentEnd;
        }

        /// <summary>
        /// Like SetCaretAfterFirstBlock, but the caret goes just before the first inline's element
        /// start, or at the content start of an empty paragraph.
        /// </summary>
        public void SetCaretBeforeFirstBlock()
        {
            DispatcherHelper.Invoke(() => Focus(), DispatcherPriority.Input);
            Paragraph rootPar = Document.Blocks.FirstBlock as Paragraph;
            if (rootPar != null)
            {
                if (rootPar.Inlines.FirstInline != null)
                {
                    CaretPosition = rootPar.Inlines.FirstInline.ElementStart;
                }
                else
                {
                    CaretPosition = rootPar.ContentStart;
                }
            }
        }

        /// <summary>
        /// Recomputes IsEmpty from the document after a key event and marks the note as edited.
        /// </summary>
        private void CheckHandViews(object sender, KeyEventArgs e)
        {
            IsEmpty = Document.IsEmpty();
            IsDirty = true;
        }

        /// <summary>
        /// Set by drops, key checks and mouse-ups; nothing in this class resets it.
        /// </summary>
        public bool IsDirty;

        /// <summary>
        /// Measures every HandView in the first paragraph with unlimited space to get its natural
        /// width, and only ever grows MinWidth to that width plus 15; hand views in other
        /// paragraphs are not counted. For example, MinWidth 200 and a view wanting 300 gives 315.
        /// </summary>
        public void AdjustMinWidthToHandViews()
        {
            foreach (var inlineUIContainer in RootPar.Inlines.OfType<InlineUIContainer>().Where(x => x.Child is HandView))
            {
                var handView = (inlineUIContainer.Child as HandView);
                handView.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                this.MinWidth = Math.Max(this.MinWidth, handView.DesiredSize.Width + 15);
            }
            Document.MinPageWidth = MinWidth;
            // A NaN PageWidth means automatic width, so it is set to MinWidth outright; otherwise
            // it is only widened.
            if (double.IsNaN(Document.PageWidth))
            {
                Document.PageWidth = MinWidth;
            }
            else
            {
                Document.PageWidth = Math.Max(MinWidth, Document.PageWidth);
            }

            // Raising MaxPageWidth keeps it from falling below the new MinPageWidth.
            Document.MaxPageWidth = Math.Max(Document.MaxPageWidth, Document.MinPageWidth);
        }

        public void RaiseIsEmptyChanged()
        {
            IsEmptyChanged?.Invoke(this);
        }

        public static readonly DependencyProperty HeronameProperty = DependencyProperty.Register("Heroname", typeof(string), typeof(NoteBox), new PropertyMetadata(null));

        public string Heroname
        {
            get { return (string)GetValue(HeronameProperty); }
            set { SetValue(HeronameProperty, value); }
        }

        /// <summary>
        /// WPF calls this when the effective value changes; it forwards to the instance's
        /// IsEmptyChanged event.
        /// </summary>
        private static void OnIsEmptyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue != args.OldValue)
            {
                var noteBox = sender as NoteBox;

                noteBox.RaiseIsEmptyChanged();
            }
        }

        private void Editor_MouseUP(object sender, MouseButtonEventArgs e)
        {
            IsDirty = true;
        }

        public bool GetIsEmpty()
        {
            return Document.IsEmpty();
        }

        /// <summary>
        /// Swaps in the given document and syncs IsEmpty from its content, returning the same
        /// document.
        /// </summary>
        public FlowDocument SetDocument(FlowDocument doc)
        {
            Document = doc;
            IsEmpty = doc.IsEmpty();
            return doc;
        }

        #endregion
    }
}
