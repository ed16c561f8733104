/*
 * WPF content control with one extra bindable dependency property, ResetToDefaultCommand, so
 * markup can hand it a command.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public class ConfigContainer : ContentControl
    {
        /// <summary>
        /// Registered with a null default, so the command stays unset until bound. The CLR property
        /// below only wraps GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty ResetToDefaultCommandProperty =
            DependencyProperty.Register(nameof(ResetToDefaultCommand), typeof (ICommand), typeof (ConfigContainer),
                                        new PropertyMetadata(null));

        public ICommand ResetToDefaultCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand) GetValue(ResetToDefaultCommandProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ResetToDefaultCommandProperty, value); }
        }
    }
}
