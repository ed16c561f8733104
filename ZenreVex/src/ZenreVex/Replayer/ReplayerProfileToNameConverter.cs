/*
 * WPF markup converter that shows a ReplayerProfile as its RootDir with backslashes removed.
 */
using System;
using System.Globalization;
using System.Windows.Markup;
using Common;

namespace ZenreVex.Replayer
{
    public class ReplayerProfileToNameConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((ReplayerProfile)value).RootDir.Remove("\\");
        }
    }
}
