/*
 * Hands out one brush per poker room from the Backgrounds dictionary. A room not yet present gets
 * a frozen, empty image brush that is stored and returned on later calls.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZenreVex.Replayer
{
    public class ReplayerBackgroundCache
    {
        public Dictionary<Poker.Rooms, Brush> Backgrounds;

        public Brush GetBackground(Poker.Rooms room)
        {
            Brush background;
            if (Backgrounds.TryGetValue(room, out background))
                return background;

            background = new ImageBrush(new BitmapImage());
            // Freezing makes the shared brush immutable, which lets WPF use it from any thread.
            background.Freeze();
            Backgrounds.Add(room, background);
            return background;
        }
    }
}
