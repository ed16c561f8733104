namespace ZenreVex.Model
{
    public partial class TextCellContent
    {
        /// <summary>
        /// Left for protobuf-net, which builds the object before filling its members.
        /// </summary>
        public TextCellContent()
        {
        }

        /// <summary>A text cell content showing the text given.</summary>
        public TextCellContent(string text)
        {
            Text = text;
        }
    }
}
