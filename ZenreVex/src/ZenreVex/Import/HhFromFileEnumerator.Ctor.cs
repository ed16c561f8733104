using Common;

namespace ZenreVex.Import
{
    public partial class HhFromFileEnumerator
    {
        /// <summary>
        /// The hand histories of the file, one by one; the file is read while the room may still write to it.
        /// </summary>
        public HhFromFileEnumerator(string filePath)
        {
            this.filePath = filePath;
            // The lines are opened here and reopened by Reset, so reading starts at the first
            // MoveNext.
            linesEnumerator = FileHelper.GetLinesEnumeratorShared(filePath);
        }
    }
}
