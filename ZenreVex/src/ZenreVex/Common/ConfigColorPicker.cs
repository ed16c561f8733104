using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>The colours last chosen in the colour picker dialog, the latest first.</summary>
    [Serializable]
    [ProtoContract]
    public class ConfigColorPicker : SingleFileObject<ConfigColorPicker>
    {
        /// <summary>How many last colours are kept.</summary>
        public const int LastSelectionCount = 10;

        static ConfigColorPicker _i;
        /// <summary>
        /// Loaded from its file on first use and then kept for the process.
        /// </summary>
        public static ConfigColorPicker I => _i ?? (_i = new ConfigColorPicker().Load());

        [ProtoMember(1)]
        public List<string> LastSelection = new List<string>();

        /// <summary>Puts the colour first among the last ones (moved there when it was chosen before); the oldest
        /// beyond LastSelectionCount are dropped.</summary>
        public void AddToLastSelection(string color)
        {
            if (string.IsNullOrWhiteSpace(color)) return;
            // Colours differing only in case count as one, so "#FFF" and "#fff" are not both kept.
            LastSelection.RemoveAll(c => string.Equals(c, color, StringComparison.OrdinalIgnoreCase));
            LastSelection.Insert(0, color);
            // The count passed is how many go over LastSelectionCount: 11 colours give 1, fewer
            // give zero or less.
            LastSelection.RemoveLast(LastSelection.Count - LastSelectionCount);
        }
    }
}
