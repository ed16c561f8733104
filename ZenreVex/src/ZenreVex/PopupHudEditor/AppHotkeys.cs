using System;
using System.Collections.Generic;
using System.Windows.Input;
using Common;
using ProtoBuf;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>The program's hotkeys, by group: each action with the keys that trigger it.</summary>
    [Serializable]
    [ProtoContract]
    public class AppHotkeys : SingleFileObject<AppHotkeys>
    {
        /// <summary>The actions of the popup editor in general.</summary>
        public enum EditPopupGeneralEnum
        {
            /// <summary>Held while the mouse moves over the cells: the cells under it are selected as by a drag.</summary>
            PopupSelectCellByDrag,
        }

        /// <summary>
        /// OverwriteList clears the default entries before the saved ones are read, so saved
        /// hotkeys replace the defaults rather than being added to them.
        /// </summary>
        [ProtoMember(1, OverwriteList = true)]
        public Dictionary<EditPopupGeneralEnum, Hotkey> EditPopupGeneral { get; set; } = new Dictionary<EditPopupGeneralEnum, Hotkey>
        {
            { EditPopupGeneralEnum.PopupSelectCellByDrag, new Hotkey { Modifiers = ModifierKeys.Shift } },
        };
    }

    /// <summary>A key with its modifiers (either may be none, not both).</summary>
    [Serializable]
    [ProtoContract]
    public class Hotkey
    {
        [ProtoMember(1)]
        public Key Key { get; set; }

        [ProtoMember(2)]
        public ModifierKeys Modifiers { get; set; }

        /// <summary>The hotkey is held down now: its key is down and its modifiers are held.</summary>
        public bool IsActive()
        {
            // With neither a key nor modifiers, the check below would always pass, because ANDing
            // with no modifiers always gives none.
            if (Key == Key.None && Modifiers == ModifierKeys.None)
                return false;
            // Key.None means a modifiers-only hotkey. Extra modifiers held beyond the required
            // ones still count, so Ctrl+Shift satisfies Shift.
            return (Key == Key.None || Keyboard.IsKeyDown(Key)) && (Keyboard.Modifiers & Modifiers) == Modifiers;
        }
    }
}
