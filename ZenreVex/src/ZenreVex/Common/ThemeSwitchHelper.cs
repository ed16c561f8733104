using System.Windows;
using System.Windows.Media;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Switches the colours of the application's look in its resources, where the views take them from (as the stats
    /// table cells take "Accent400"): the primary colour, the accent colour and the light or dark work area.
    /// </summary>
    public class ThemeSwitchHelper
    {
        public const string PrimaryKey = "Primary500";
        public const string AccentKey = "Accent400";
        public const string WorkflowBackgroundKey = "WorkflowBackground";
        public const string WorkflowForegroundKey = "WorkflowForeground";

        /// <summary>The primary colour (a name or "#rrggbb").</summary>
        public void SwitchPrimary(string color)
        {
            SetBrush(PrimaryKey, color);
        }

        /// <summary>The accent colour (a name or "#rrggbb").</summary>
        public void SwitchAccent(string color)
        {
            SetBrush(AccentKey, color);
        }

        /// <summary>The work area light (dark text on white) or dark (light text on a dark grey).</summary>
        public void SwitchWorkflowTheme(bool isLight)
        {
            SetBrush(WorkflowBackgroundKey, isLight ? "#FFFAFAFA" : "#FF303030");
            SetBrush(WorkflowForegroundKey, isLight ? "#DD000000" : "#FFFFFFFF");
        }

        /// <summary>
        /// A new brush is stored under the key each time, so views that take the key as a dynamic
        /// resource follow the change. Without a running application, or for an empty or blank
        /// colour, nothing changes.
        /// </summary>
        private static void SetBrush(string key, string color)
        {
            var resources = Application.Current?.Resources;
            if (resources == null || string.IsNullOrWhiteSpace(color))
                return;

            resources[key] = new SolidColorBrush(color.ToBrush().Color);
        }
    }
}
