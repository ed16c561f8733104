/*
 * Protobuf- and binary-serializable note body: a XAML string plus the hands attached to it, each
 * stored as hand-history text with an integer OffsetIndex.
 */
using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [Serializable]
    [ProtoContract]
    public class NoteBoxData
    {
        [ProtoMember(1)]
        public string DocumentsXaml;
        [ProtoMember(2)]
        public List<NotedHand> NotedHands;

        /// <summary>
        /// True only when the XAML is null, empty or whitespace and no hands are attached;
        /// NotedHands is dereferenced, so it must be non-null here.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrWhiteSpace(DocumentsXaml) && NotedHands.Count == 0;
        }

        public override string ToString()
        {
            return string.Format("NoteBoxData. \n{0} == {1}\n{2} = \n{3}",
                nameof(DocumentsXaml), DocumentsXaml, nameof(NotedHands), NotedHands.AggregateToStr(x=>x.ToString(), "\n"));
        }
    }

    [Serializable]
    [ProtoContract]
    public class NotedHand
    {
        [ProtoMember(1)]
        public string Hh;
        [ProtoMember(2)]
        public int OffsetIndex;

        /// <summary>
        /// Only the first line of Hh, split on '\n', is shown, so a multi-line hand history stays
        /// on one log line; Hh must be non-null.
        /// </summary>
        public override string ToString()
        {
            return string.Format("NotedHand. {0} = {1}, Hh = {2}...",
                nameof(OffsetIndex), OffsetIndex, Hh.Split('\n')[0]);
        }
    }
}
