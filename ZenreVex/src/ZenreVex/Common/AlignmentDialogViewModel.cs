/*
 * Keeps a nine-cell alignment grid in which each flag stands for one pairing of vertical and
 * horizontal alignment, and turns the flags into VerticalAlignment and HorizontalAlignment values.
 * Align clears the grid quietly and then sets one cell through its property, so only that cell
 * sends a change notification. OnPropertyChanged reacts to flag changes by raising
 * PreviewAlignmentChanged with the computed pair, then storing the pair, then raising
 * AlignmentChanged. Both events compute their arguments from the flags at the moment they are
 * raised, not from the stored properties.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Common;

namespace ZenreVex.Common
{
    public partial class AlignmentDialogViewModel : ObservableObject
    {
        /// <summary>
        /// Raised after VerticalAlignment and HorizontalAlignment have been updated, so handlers
        /// see the stored properties and the event arguments agree.
        /// </summary>
        public event Action<AlignmentDialogViewModel, AlignmentDialogChangedEventArgs> AlignmentChanged;
        /// <summary>
        /// Raised before the stored alignment properties change, so handlers see the new pair in
        /// the arguments while VerticalAlignment and HorizontalAlignment still hold the previous
        /// values.
        /// </summary>
        public event Action<AlignmentDialogViewModel, AlignmentDialogChangedEventArgs> PreviewAlignmentChanged;

        private bool _isCancel;

        /// <summary>
        /// Re-entrancy guards: each is true only while its event's handlers run, so a nested raise
        /// from inside a handler returns without invoking them again.
        /// </summary>
        private bool _isPreviewRaising;
        private bool _isRaising;

        #region Properties

        /// <summary>
        /// Backing fields for the grid, one per cell; SetAll writes them directly to change them
        /// without notifications.
        /// </summary>
        private bool _isTopLeft;
        private bool _isTopCenter;
        private bool _isTopRight;
        private bool _isCenterLeft;
        private bool _isCenterCenter;
        private bool _isCenterRight;
        private bool _isBottomLeft;
        private bool _isBottomCenter;
        private bool _isBottomRight;

        /// <summary>
        /// Each grid setter stores the value and raises PropertyChanged even when it is unchanged,
        /// and it does not clear the other cells, so more than one cell can be true at once.
        /// </summary>
        public bool IsTopLeft
        {
            get => _isTopLeft;

            set
            {
                _isTopLeft = value;

                RaisePropertyChanged(nameof(IsTopLeft));
            }
        }

        public bool IsTopCenter
        {
            get => _isTopCenter;

            set
            {
                _isTopCenter = value;

                RaisePropertyChanged(nameof(IsTopCenter));
            }
        }

        public bool IsTopRight
        {
            get => _isTopRight;

            set
            {
                _isTopRight = value;

                RaisePropertyChanged(nameof(IsTopRight));
            }
        }

        public bool IsCenterLeft
        {
            get => _isCenterLeft;

            set
            {
                _isCenterLeft = value;

                RaisePropertyChanged(nameof(IsCenterLeft));
            }
        }

        public bool IsCenterCenter
        {
            get => _isCenterCenter;

            set
            {
                _isCenterCenter = value;

                RaisePropertyChanged(nameof(IsCenterCenter));
            }
        }

        public bool IsCenterRight
        {
            get => _isCenterRight;

            set
            {
                _isCenterRight = value;

                RaisePropertyChanged(nameof(IsCenterRight));
            }
        }

        public bool IsBottomLeft
        {
            get => _isBottomLeft;

            set
            {
                _isBottomLeft = value;

                RaisePropertyChanged(nameof(IsBottomLeft));
            }
        }

        public bool IsBottomCenter
        {
            get => _isBottomCenter;

            set
            {
                _isBottomCenter = value;

                RaisePropertyChanged(nameof(IsBottomCenter));
            }
        }

        public bool IsBottomRight
        {
            get => _isBottomRight;

            set
            {
                _isBottomRight = value;

                RaisePropertyChanged(nameof(IsBottomRight));
            }
        }

        /// <summary>
        /// Returns the same instance so a caller can create and align the view model in one
        /// expression.
        /// </summary>
        public AlignmentDialogViewModel Align(VerticalAlignment vertical, HorizontalAlignment horizontal)
        {
            AlignInternal(vertical, horizontal);

            return this;
        }

        #endregion //Properties

        #region Methods

        private VerticalAlignment _verticalAlignment;

        /// <summary>
        /// Plain stored value with no change notification, so assigning it in OnPropertyChanged
        /// does not start another pass through that handler.
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get => _verticalAlignment;
            set => _verticalAlignment = value;
        }

        private HorizontalAlignment _horizontalAlignment;

        public HorizontalAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set => _horizontalAlignment = value;
        }

        /// <summary>
        /// Writes the fields rather than the properties, so clearing the grid sends no
        /// PropertyChanged for the cells turned off.
        /// </summary>
        private void SetAll(bool value)
        {
            _isTopLeft = value;
            _isTopCenter = value;
            _isTopRight = value;

            _isCenterLeft = value;
            _isCenterCenter = value;
            _isCenterRight = value;

            _isBottomLeft = value;
            _isBottomCenter = value;
            _isBottomRight = value;
        }

        /// <summary>
        /// Returns true when at least one of the nine cells is set; the nested checks amount to
        /// OR-ing all nine flags, tested row by row from top left.
        /// </summary>
        private bool CheckIsAnyChecked()
        {
            var result = false;

            if (!IsTopLeft)
            {
                if (!IsTopCenter)
                {
                    if (!IsTopRight)
                    {
                        if (!IsCenterLeft)
                        {
                            if (!IsCenterCenter)
                            {
                                if (!IsCenterRight)
                                {
                                    if (!IsBottomLeft)
                                    {
                                        if (!IsBottomCenter)
                                        {
                                            if (!IsBottomRight)
                                            {
                                                result = false;
                                            }
                                            else
                                            {
                                                result = true;
                                            }
                                        }
                                        else
                                        {
                                            result = true;
                                        }
                                    }
                                    else
                                    {
                                        result = true;
                                    }
                                }
                                else
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                result = true;
                            }
                        }
                        else
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Exactly one cell ends up true, for example Bottom with Center sets only IsBottomCenter;
        /// if either argument is Stretch, no branch matches and every cell stays false without any
        /// notification.
        /// </summary>
        private void AlignInternal(VerticalAlignment vertical, HorizontalAlignment horizontal)
        {
            _isCancel = true;

            SetAll(false);

            if (vertical == VerticalAlignment.Top)
            {
                if (horizontal == HorizontalAlignment.Left)
                {
                    IsTopLeft = true;
                }
                else if (horizontal == HorizontalAlignment.Center)
                {
                    IsTopCenter = true;
                }
                else if (horizontal == HorizontalAlignment.Right)
                {
                    IsTopRight = true;
                }
            }
            else if (vertical == VerticalAlignment.Center)
            {
                if (horizontal == HorizontalAlignment.Left)
                {
                    IsCenterLeft = true;
                }
                else if (horizontal == HorizontalAlignment.Center)
                {
                    IsCenterCenter = true;
                }
                else if(horizontal == HorizontalAlignment.Right)
                {
                    IsCenterRight = true;
                }
            }
            else if(vertical == VerticalAlignment.Bottom)
            {
                if (horizontal == HorizontalAlignment.Left)
                {
                    IsBottomLeft = true;
                }
                else if (horizontal == HorizontalAlignment.Center)
                {
                    IsBottomCenter = true;
                }
                else if(horizontal == HorizontalAlignment.Right)
                {
                    IsBottomRight = true;
                }
            }
            _isCancel = false;
        }

        /// <summary>
        /// Picks the column of the first set cell, testing Left, then Center, then Right, and
        /// returns Stretch when the grid is empty; for example only IsCenterRight set gives Right.
        /// </summary>
        private HorizontalAlignment CalculateHorizontal()
        {
            if (IsTopLeft || IsCenterLeft || IsBottomLeft)
            {
                return HorizontalAlignment.Left;
            }
            else if (IsTopCenter || IsCenterCenter || IsBottomCenter)
            {
                return HorizontalAlignment.Center;
            }
            else if (IsTopRight || IsCenterRight || IsBottomRight)
            {
                return HorizontalAlignment.Right;
            }
            return HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// Picks the row in the same way, testing Top, then Center, then Bottom, and returns
        /// Stretch when the grid is empty; only IsCenterRight set gives Center.
        /// </summary>
        private VerticalAlignment CalculateVertical()
        {
            if (IsTopLeft || IsTopCenter || IsTopRight)
            {
                return VerticalAlignment.Top;
            }
            else if (IsCenterLeft || IsCenterCenter || IsCenterRight)
            {
                return VerticalAlignment.Center;
            }
            else if (IsBottomLeft || IsBottomCenter || IsBottomRight)
            {
                return VerticalAlignment.Bottom;
            }
            return VerticalAlignment.Stretch;
        }

        #endregion //Methods

        #region Event Handlers

        #region Property Changed

        /// <summary>
        /// Runs the preview, store and notify sequence whenever a grid flag reports a change.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Names without "Is" are skipped; all nine grid properties contain it.
            if (!e.PropertyName.Contains("Is"))
            {
                return;
            }

            // An empty grid produces no events and leaves the stored alignment untouched.
            if (!CheckIsAnyChecked())
            {
                return;
            }

            // The preview runs before the assignments below, so its handlers observe the old
            // stored pair.
            RaisePreview();

            VerticalAlignment = CalculateVertical();
            HorizontalAlignment = CalculateHorizontal();

            Raise();
        }

        /// <summary>
        /// Arguments come straight from the grid flags rather than from the stored properties,
        /// which are not yet updated at this point.
        /// </summary>
        private void RaisePreview()
        {
            if (_isPreviewRaising)
            {
                return;
            }

            _isPreviewRaising = true;

            PreviewAlignmentChanged?.Invoke(this, new AlignmentDialogChangedEventArgs(CalculateVertical(), CalculateHorizontal()));

            _isPreviewRaising = false;
        }

        /// <summary>
        /// Same guard pattern as RaisePreview, raised after the stored pair is set.
        /// </summary>
        private void Raise()
        {
            if (_isRaising)
            {
                return;
            }

            _isRaising = true;

            if (AlignmentChanged != null)
            {
                AlignmentChanged(this, new AlignmentDialogChangedEventArgs(CalculateVertical(), CalculateHorizontal()));
            }

            _isRaising = false;
        }


        #endregion // Property Changed

        #endregion //Event Handlers
    }
}
