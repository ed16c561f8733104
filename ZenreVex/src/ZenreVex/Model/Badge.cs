/*
 * Holds a badge as protobuf data: a statistical expression, then either an image file or text
 * styled with border, background and font.
 */
using ZenreVex.Common;
using ZenreVex.Config;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class Badge : MultiEntity
    {
        [ProtoMember(1)]
        public StatisticalExpression StatisticalExpression;
        [ProtoMember(2)]
        public string ImageFileName;
        [ProtoMember(3)]
        public bool IsText;
        [ProtoMember(4)]
        public string Text;
        [ProtoMember(5)]
        public BorderOptions Border;
        [ProtoMember(6)]
        public string Background;
        [ProtoMember(7)]
        public FontOptions FontOptions;

        /// <summary>
        /// A null ImageFileName still concatenates, because C# treats null as empty, so the result
        /// is the images directory followed by a trailing backslash.
        /// </summary>
        public string ImageFilePath => Directories.Images + @"\" + ImageFileName;
    }
}
