namespace ZenreVex.ParseAndProcess.Parsers
{
    public partial class StringReader
    {
        /// <summary>
        /// Reader of one stroke of a hand history from its start; what it reads into the hand goes to handParseResult.
        /// </summary>
        public StringReader(string stroke, HandParseResult handParseResult = null)
        {
            // Index starts at 0. Without handParseResult, the methods that store into it throw.
            Stroke = stroke;
            HandParseResult = handParseResult;
        }
    }
}
