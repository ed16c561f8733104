/*
 * Holds the path pieces that the replayer joins by plain string concatenation: ThemesDir, then a
 * profile's RootDir, then one of the relative parts. The static constructor sets them all before
 * first use. Each relative part starts with a backslash so the pieces join correctly. The
 * exception is ChipFileName, which callers join with an explicit separator.
 */
namespace ZenreVex.Replayer
{
    public class ReplayerPathProvider
    {
        public static string ThemesDir;
        public static string BackgroundRelativePath;
        public static string TableRelativePath;
        public static string TableForegroundRelativePath;
        public static string PlayerSeatRelativePath;
        public static string BorderRelativePath;
        public static string ChipsRelativeDir;
        public static string ReplayerProfileRelativePath;
        public static string ChipFileName;

        static ReplayerPathProvider()
        {
            ThemesDir = Config.Directories.Config + @"\Replayer\Themes";
            BackgroundRelativePath = @"\Background.png";
            TableRelativePath = @"\Table.png";
            TableForegroundRelativePath = @"\TableForeground.png";
            PlayerSeatRelativePath = @"\Seat.png";
            BorderRelativePath = @"\border.png";
            ChipsRelativeDir = @"\chips";
            ReplayerProfileRelativePath = @"\ReplayerProfile.cg";
            ChipFileName = "d.png";
        }
    }
}
