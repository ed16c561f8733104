/*
 * Decides whether a WPF FlowDocument holds no visible content.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Documents;

namespace ZenreVex.Common
{
    public static class FlowDocumentExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEmpty(this FlowDocument doc, int maxSymbolsToBeEmpty = 2)
        {
            // Only Paragraph blocks are checked; any embedded UI element or any Run with
            // non-whitespace text makes the document non-empty, and a document without paragraphs
            // counts as empty.
            return doc.Blocks.OfType<Paragraph>().All(p => !p.Inlines.OfType<InlineUIContainer>().Any() 
                && !p.Inlines.OfType<Run>().Any(x => !string.IsNullOrWhiteSpace(x.Text)));
        }
    }
}
