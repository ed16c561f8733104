/*
 * A templated control in which a root button toggles a popup. Opening the popup pulls hands from
 * GetSourceHands and queues each one on the dispatcher at background priority. Each queued step
 * adds the hand to the template's hand list, built for the Heroname player, and raises
 * HandViewAdded with the new view. Game numbers already added are skipped, and nothing here clears
 * them, so reopening adds only hands not yet shown.
 */
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace ZenreVex.DataView.HandList
{
    public class HandsMenu : Control
    {
        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check.
        /// </summary>
        public event Action<HandView> HandViewAdded = delegate { };
        public List<long> _addedHandsToPopup;

        private Button _rootButton;
        private HandListViewManual _handList;
        private Func<IEnumerable<Hand>> _getSourceHands;

        /// <summary>A button that opens the hands GetSourceHands gives, each added once; a hand clicked is told of through HandViewAdded's view.</summary>
        public HandsMenu()
        {
            _addedHandsToPopup = new List<long>();
        }

        public Func<IEnumerable<Hand>> GetSourceHands
        {
            get { return _getSourceHands; }
            set { _getSourceHands = value; }
        }

        public static readonly DependencyProperty HeronameProperty =
            DependencyProperty.Register("Heroname", typeof(string), typeof(HandsMenu), new PropertyMetadata(null));

        public string Heroname
        {
            get { return (string)GetValue(HeronameProperty); }
            set { SetValue(HeronameProperty, value); }
        }

        public static readonly DependencyProperty MaxPopupHeightProperty =
           DependencyProperty.Register("MaxPopupHeight", typeof(double), typeof(HandsMenu), new PropertyMetadata(double.PositiveInfinity));

        public double MaxPopupHeight
        {
            get { return (double)GetValue(MaxPopupHeightProperty); }
            set { SetValue(MaxPopupHeightProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            if (RootButton != null)
                RootButton.Click += OnRootButtonClick;
            
            // Set only when the template is applied; later changes to MaxPopupHeight do not reach
            // the popup.
            Popup.MaxHeight = this.MaxPopupHeight;
        }

        private Button RootButton
        {
            get
            {
                // Looked up once and cached, whereas Popup re-queries the template on every
                // access.
                return _rootButton ?? (_rootButton = (Button)GetTemplateChild("PART_RootButton"));
            }
        }

        private Popup Popup => (Popup)GetTemplateChild("PART_Popup");

        private HandListViewManual HandListView
        {
            get
            {
                if (_handList == null)
                    _handList = (HandListViewManual)GetTemplateChild("PART_HandListViewManual");
                return _handList;
            }
        }

        private void OnRootButtonClick(object sender, RoutedEventArgs e)
        {
            Popup.IsOpen = !Popup.IsOpen;

            if (!Popup.IsOpen)
                return;

            // GetSourceHands must be set before a click opens the popup; it is called again on
            // every opening.
            foreach (var hand in GetSourceHands())
            {
                AddHandToPopupIfAbsent(hand);
            }
        }

        private void AddHandToPopupIfAbsent(Hand hand)
        {
            DispatcherHelper.Invoke(delegate
            {
                // Checked again because this runs later; if the popup closed in between, the hand
                // is neither added nor recorded, so a later opening can add it.
                if (!Popup.IsOpen)
                    return;

                if (_addedHandsToPopup.Contains(hand.GameNumber))
                    return;

                HandViewAdded(HandListView.AddHand(HandViewProps.Create(hand).Player(Heroname).Build()));
                _addedHandsToPopup.Add(hand.GameNumber);
            }, DispatcherPriority.Background);
        }

        public void CloseMenu()
        {
            Popup.IsOpen = false;
        }
    }
}
