/*
 * Content control with a bindable title and close command, both WPF dependency properties
 * defaulting to null; a mouse-button handler runs the command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public class CloseableContainer : ContentControl
    {
        public static readonly DependencyProperty CloseCommandProperty = DependencyProperty.Register(
            "CloseCommand", typeof(ICommand), typeof(CloseableContainer),
            new PropertyMetadata(null));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(CloseableContainer),
            new PropertyMetadata(null));

        public ICommand CloseCommand
        {
            get { return (ICommand)this.GetValue(CloseCommandProperty); }
            set { this.SetValue(CloseCommandProperty, value); }
        }

        public string Title
        {
            get { return (string) this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Runs CloseCommand with a null parameter and does not check CanExecute first, so the
        /// command itself must decide whether closing is allowed.
        /// </summary>
        private void CancelClicked(object sender, MouseButtonEventArgs e)
        {
            CloseCommand.Execute(null);
        }
    }
}
