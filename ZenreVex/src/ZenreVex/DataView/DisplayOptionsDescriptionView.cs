/*
 * Shows a description of display options inside a tooltip. At initialization the description is
 * built only when the model is not default; after that the content is rebuilt on Loaded only once
 * RequiresUpdate has been set, and the flag is then cleared. The control expects its parent to be
 * a ToolTip, since it attaches to the parent's Opened event.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.DataView
{
    public class DisplayOptionsDescriptionView : ContentControl
    {
        private DisplayOptionsViewModel _displayOptionsVeiwModel;

        public DisplayOptionsViewModel DisplayOptionsVeiwModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _displayOptionsVeiwModel;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _displayOptionsVeiwModel = value;
        }

        public bool RequiresUpdate;

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            Loaded += OnLoaded;
            // Parent must already be set when initialization runs, because it is read here.
            Parent.Cast<ToolTip>().Opened += OnOpen;

            // With default options Content is left unset at this point.
            if (!DisplayOptionsVeiwModel.GetModel().IsDefault())
            {
                Content = DisplayOptionsVeiwModel.GetModel().GetDescriptionView();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RequiresUpdate)
            {
                Content = DisplayOptionsVeiwModel.GetModel().GetDescriptionView();
                RequiresUpdate = false;
            }
        }

        private void OnOpen(object sender, RoutedEventArgs e)
        {
        }

        private void OnClosed(object sender, ToolTipEventArgs e)
        {
        }

        private void OnFilterSaved()
        {
            RequiresUpdate = true;
        }
    }
}
