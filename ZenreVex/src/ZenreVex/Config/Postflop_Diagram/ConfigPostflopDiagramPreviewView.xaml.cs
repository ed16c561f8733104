/*
 * Shows a live preview of the postflop diagram settings by rebuilding a cell view model from the
 * current configuration. Each DataContext change refreshes the preview and subscribes to the view
 * model's property changes, so later edits refresh it as well.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Config.Postflop_Diagram
{
    public class ConfigPostflopDiagramPreviewView : ContentControl
    {
        private ConfigPostflopDiagramViewModel ConfigPostflopDiagramViewModel_
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DataContext).Cast<ConfigPostflopDiagramViewModel>(); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            DataContextChanged += (a,b) =>
                                      {
                                          Update();
                                          // Subscribes after Update so the current context is
                                          // drawn first. Each later Update reads DataContext again
                                          // through ConfigPostflopDiagramViewModel_.
                                          ConfigPostflopDiagramViewModel_.PropertyChanged += (sender, args) => Update();
                                      };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Update()
        {
            // Builds the preview from a new PostflopDiagramCellContent that takes its options from
            // the current model, and passes two nulls and true to the cell view model.
            var vm = new ZenreVex.PopupHudEditor.PostflopDiagramCellContentViewModel(new PostflopDiagramCellContent().CopyOptionsFrom(ConfigPostflopDiagramViewModel_.GetModel()), null, null, true);
            {
                Content = vm;

                // Orientation picks the template key and a box 250 wide, which is 60 tall when
                // vertical and 20 tall when horizontal. FindResource throws if the key is missing
                // from the application resources.
                if (vm.IsVertical)
                {
                    ContentTemplate = (DataTemplate)Application.Current.FindResource("PostflopDiagramVerticalTemplate");
                    Width = 250;
                    Height = 60;
                }
                else
                {
                    ContentTemplate = (DataTemplate)Application.Current.FindResource("PostflopDiagramHorizontalTemplate");
                    Width = 250;
                    Height = 20;
                }
            }
        }
    }
}
