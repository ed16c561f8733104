/*
 * Shows a filter's description as this control's content and refreshes it lazily: a save event for
 * the same filter id only sets a flag, and the next Loaded event rebuilds the content and clears
 * the flag.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class AutoDescriptionView : ContentControl
    {
        private readonly Filter _filter;

        private readonly bool _simpleDescription;
        private bool _descriptionChanged;


        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            // Without a filter nothing is subscribed or shown; this also keeps _filter non-null in
            // the handlers that read its Id.
            if (_filter != null)
            {
                EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(OnFilterSaved);

                Content = _filter.GetDescriptionView(_simpleDescription);
                Loaded += FilterDescriptionViewOnLoaded;
            }
        }

        private void OnFilterSaved(Filter filter)
        {
            if (filter.Id == _filter.Id)
                _descriptionChanged = true;
        }

        private void FilterDescriptionViewOnLoaded(object sender, RoutedEventArgs e)
        {
            if (_descriptionChanged)
            {
                Content = _filter.GetDescriptionView(_simpleDescription);
                _descriptionChanged = false;
            }
        }
    }
}
