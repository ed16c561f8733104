using System;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A popup that the user keeps under a name (Config\Popup profiles) and gives to game types.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class PopupProfile : MultiEntity, IHasPopup
    {
        [ProtoMember(1)]
        public Popup Popup { get; set; }

        /// <summary>
        /// A new profile always starts with an empty popup rather than null.
        /// </summary>
        public PopupProfile()
        {
            Popup = new Popup();
        }

        /// <summary>
        /// The popup is kept as given, not copied.
        /// </summary>
        public PopupProfile(Popup popup)
        {
            Popup = popup;
        }
    }
}
