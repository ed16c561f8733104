/*
 * Holds one replayer card's placement rectangle, hidden flag and card value as plain
 * auto-properties that a view can read and write.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public class ReplayerCardViewModel : ObservableObject
    {
        /// <summary>
        /// NoInlining keeps each accessor a real call instead of letting the JIT inline it.
        /// </summary>
        public Rect Bounds { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public bool IsHidden { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Card Card { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
