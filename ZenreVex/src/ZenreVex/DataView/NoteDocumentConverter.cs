/*
 * Converts between the stored note form, a NoteBoxData holding document XAML plus hand histories
 * with positions, and the live FlowDocument shown by NoteBox. Saving pulls every HandView
 * container out of the top-level paragraphs, recording each hand's history text and its symbol
 * offset from the document start. It then serializes what remains with XamlWriter, so the passed
 * document is modified. Loading parses the XAML, rebuilds each hand from its history and puts a
 * new HandView back at the recorded offset, with heroName passed to each view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public partial class NoteDocumentConverter : global::Common.IConverter<NoteBoxData, FlowDocument>, global::Common.IConverter<FlowDocument, NoteBoxData>
    {
        private readonly string heroName;

        /// <summary>
        /// A null input yields an empty document. Hands whose history does not parse to a Hand are
        /// dropped. The rest are reinserted in list order, the document order in which they were
        /// recorded.
        /// </summary>
        public FlowDocument Convert(NoteBoxData data)
        {
            FlowDocument doc;
            if (data == null)
            {
                return new FlowDocument();
            }

            doc = (FlowDocument)XamlReader.Parse(data.DocumentsXaml);
            foreach (var h in data.NotedHands)
            {
                var hand = Hand.FromHandHistory(new StringBuilder(h.Hh));
                if (hand != null)
                {
                    InsertInDocInOffset(doc, h.OffsetIndex, hand);
                }
            }
            return doc;
        }

        /// <summary>
        /// Offsets are measured while all hand containers are still present, so each offset counts
        /// the symbols of the hands before it.
        /// </summary>
        public NoteBoxData Convert(FlowDocument doc)
        {
            List<Tuple<Paragraph, Inline>> remList = new List<Tuple<Paragraph, Inline>>();
            NoteBoxData result = new NoteBoxData();
            foreach (Paragraph paragraph in doc.Blocks.OfType<Paragraph>())
            {
                foreach (var inline in paragraph.Inlines.OfType<InlineUIContainer>())
                {
                    if (inline.Child is HandView)
                    {
                        result.NotedHands.Add(new NotedHand()
                        {
                            Hh = (inline.Child as HandView).Hand.HH.ToString(),
                            OffsetIndex = doc.ContentStart.GetOffsetToPosition(inline.ContentStart)
                        });
                        remList.Add(new Tuple<Paragraph, Inline>(paragraph, inline));
                    }
                }
            }

            // Removal is deferred to this pass so the inline collections are not changed while
            // being enumerated above.
            foreach (var pair in remList)
            {
                pair.Item1.Inlines.Remove(pair.Item2);
            }
            
            // The saved XAML holds only the text; hand views travel separately as NotedHands.
            result.DocumentsXaml = XamlWriter.Save(doc);
            return result;
        }

        /// <summary>
        /// GetPositionAtOffset gives null for an offset past the content; such hands, and positions
        /// outside a paragraph, go to the end of the first paragraph. Inside text the hand goes
        /// after the outermost inline holding the position, as in NoteBox.InsertHand.
        /// </summary>
        private void InsertInDocInOffset(FlowDocument doc, int contentIndex, Hand hand)
        {
            TextPointer contentPointer = doc.ContentStart.GetPositionAtOffset(contentIndex);
            if (contentPointer == null || contentPointer.Paragraph == null)
            {
                var container = new InlineUIContainer(new HandView(hand, heroName));
                GetRootParagraph(doc).Inlines.Add(container);
            }
            else
            {
                if (contentPointer.Parent is Inline)
                {
                    var inline = (Inline)contentPointer.Parent;
                    while (inline.Parent is Inline)
                        inline = (Inline)inline.Parent;
                    contentPointer.Paragraph.Inlines.InsertAfter(inline,
                        new InlineUIContainer(new HandView(hand, heroName)));
                }
                else
                {
                    // Add(UIElement) wraps the HandView in an InlineUIContainer.
                    contentPointer.Paragraph.Inlines.Add(new HandView(hand, heroName));
                }
            }
        }

        /// <summary>
        /// Returns the first Paragraph among the blocks, or appends a new one if there is none,
        /// matching NoteBox.RootPar.
        /// </summary>
        private Paragraph GetRootParagraph(FlowDocument doc)
        {
            Paragraph rootPar = null;
            foreach (var block in doc.Blocks)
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
                doc.Blocks.Add(rootPar);
            }

            return rootPar;
        }
    }
}
