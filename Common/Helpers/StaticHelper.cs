using System.ComponentModel;
using System.Windows;

namespace Common.Helpers
{
    public static class StaticHelper
    {
        /// <summary>True when the code runs inside a XAML designer rather than in the program.</summary>
        public static bool IsInDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());
    }
}
