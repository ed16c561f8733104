/*
 * Backs a dropdown for choosing a report date range: preset flags, last N hours, last N days, or a
 * typed start and end date. SetModel copies a ReportDateRange into these fields, and GetModel
 * builds a new one from them. After loading, a single PropertyChanged handler marks the option
 * matching any edited count or date text. It then recomputes SelectedDateStart and SelectedDateEnd
 * through the model's GetDateRange. Closing the dropdown applies the range, and DateRangeChanged
 * is raised only when the result differs from LastAppliedDateRange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using Common;

namespace ZenreVex.DataView
{
    public class ReportDateRangeViewModel : ObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// Cancel reloads every field from this range, and ApplyDateRange compares each newly built
        /// model against it and replaces it on a difference.
        /// </summary>
        public ReportDateRange LastAppliedDateRange;

        /// <summary>
        /// True only while SetModel assigns fields, so the PropertyChanged handler neither flips
        /// option flags nor recomputes the selected dates once per assignment.
        /// </summary>
        bool _isConstructing;
        /// <summary>
        /// Raised by Cancel and ApplyDateRange around their own close, so the IsDialogOpened setter
        /// does not run the apply command a second time.
        /// </summary>
        bool _isClosingDialog;
        public event Action<ReportDateRange> DateRangeChanged;

        /// <summary>A range chosen in the box selects its choice (a count or a date typed in) and shows its dates.</summary>
        public ReportDateRangeViewModel()
        {
            // Every setter raises PropertyChanged, so this one subscription lets the handler below
            // react to any edit, including edits made through bindings.
            PropertyChanged += ReportDateRangeViewModel_PropertyChanged;
        }

        public void SetModel(ReportDateRange model)
        {
            // Mutes the handler until the end of this method; without it each assignment below
            // would mark options and recompute dates from half-copied state.
            _isConstructing = true;
            AllTime = model.AllTime;
            Today = model.Today;
            Yesterday = model.Yesterday;
            ThisWeek = model.ThisWeek;
            LastWeek = model.LastWeek;
            ThisMonth = model.ThisMonth;
            LastMonth = model.LastMonth;
            ThisYear = model.ThisYear;
            LastYear = model.LastYear;
            IsLastHoursSelected = model.IsLastHoursSelected;
            IsLastDaysSelected = model.IsLastDaysSelected;
            IsSpecificDatesSelected = model.IsSpecificDatesSelected;
            // A count of zero or less is replaced by a default of 12 hours or 3 days, so the count
            // boxes never start at zero.
            LastHoursCount = model.LastHoursCount > 0 ? model.LastHoursCount : 12;
            LastDaysCount = model.LastDaysCount > 0 ? model.LastDaysCount : 3;
            DateEnds = model.DateEnds.ToString(DateFormat);
            // An unset start (default DateTime) becomes one month before the end; AddMonths keeps
            // the day of month, or clamps it when the earlier month is shorter.
            DateStarts = model.DateStarts.Equals(default(DateTime))
                ? model.DateEnds.AddMonths(-1).ToString(DateFormat)
                : model.DateStarts.ToString(DateFormat);

            // Needed here because the handler is muted; the dates come from the passed model
            // rather than from GetModel, so unparsed text is never read.
            OnSelectedDateChanged(model);//update Start and End text box

            _isConstructing = false;
        }

        /// <summary>
        /// The typed texts are parsed only when specific dates are selected; otherwise the start is
        /// default(DateTime) and the end is DateTime.Now at the time of the call.
        /// </summary>
        public ReportDateRange GetModel()
        {
            // With specific dates selected, ParseExact throws if trimmed text does not match
            // DateFormat; the handler checks DatesAreCorrect before reaching this path.
            var reportDateRange = new ReportDateRange
            {
                AllTime = AllTime,
                Today = Today,
                Yesterday = Yesterday,
                ThisWeek = ThisWeek,
                LastWeek = LastWeek,
                ThisMonth = ThisMonth,
                LastMonth = LastMonth,
                ThisYear = ThisYear,
                LastYear = LastYear,
                IsLastHoursSelected = IsLastHoursSelected,
                IsLastDaysSelected = IsLastDaysSelected,
                IsSpecificDatesSelected = IsSpecificDatesSelected,
                LastHoursCount = LastHoursCount,
                LastDaysCount = LastDaysCount,
                DateStarts = !IsSpecificDatesSelected ? default(DateTime) : DateTime.ParseExact(DateStarts.Trim(), DateFormat, null, DateTimeStyles.None),
                DateEnds = !IsSpecificDatesSelected ? DateTime.Now : DateTime.ParseExact(DateEnds.Trim(), DateFormat, null, DateTimeStyles.None)
            };
            return reportDateRange;
        }

        public List<int> AvailableHours { get; set; }

        public List<int> AvailableDays { get; set; }

        /// <summary>
        /// The computed start of the range, which ToString displays; the handler ignores this
        /// property's notification, so setting it cannot trigger another recompute.
        /// </summary>
        public DateTime SelectedDateStart
        {
            get { return _dateStart; }
            set
            {
                _dateStart = value;
                RaisePropertyChanged("SelectedDateStart");
            }
        }

        public DateTime SelectedDateEnd
        {
            get { return _dateEnd; }
            set
            {
                _dateEnd = value;
                RaisePropertyChanged("SelectedDateEnd");
            }
        }

        DateTime _dateStart;
        DateTime _dateEnd;

        /// <summary>
        /// Preset flags only store and notify; this class never clears the other flags when one is
        /// set. Each change outside SetModel recomputes the selected dates.
        /// </summary>
        public bool AllTime
        {
            get { return _allTime; }
            set
            {
                _allTime = value;
                RaisePropertyChanged("AllTime");
            }
        }

        public bool Today
        {
            get { return _today; }
            set
            {
                _today = value;
                RaisePropertyChanged("Today");
            }
        }

        public bool Yesterday
        {
            get { return _yesterday; }
            set
            {
                _yesterday = value;
                RaisePropertyChanged("Yesterday");
            }
        }

        public bool ThisWeek
        {
            get { return _thisWeek; }
            set
            {
                _thisWeek = value;
                RaisePropertyChanged("ThisWeek");
            }
        }

        public bool LastWeek
        {
            get { return _lastWeek; }
            set
            {
                _lastWeek = value;
                RaisePropertyChanged("LastWeek");
            }
        }

        public bool ThisMonth
        {
            get { return _thisMonth; }
            set
            {
                _thisMonth = value;
                RaisePropertyChanged("ThisMonth");
            }
        }

        public bool LastMonth
        {
            get { return _lastMonth; }
            set
            {
                _lastMonth = value;
                RaisePropertyChanged("LastMonth");
            }
        }

        public bool ThisYear
        {
            get { return _thisYear; }
            set
            {
                _thisYear = value;
                RaisePropertyChanged("ThisYear");
            }
        }

        public bool LastYear
        {
            get { return _lastYear; }
            set
            {
                _lastYear = value;
                RaisePropertyChanged("LastYear");
            }
        }

        public bool IsLastHoursSelected
        {
            get { return _isLastHours; }
            set
            {
                _isLastHours = value;
                RaisePropertyChanged("IsLastHoursSelected");
            }
        }

        public bool IsLastDaysSelected
        {
            get { return _isLastDays; }
            set
            {
                _isLastDays = value;
                RaisePropertyChanged("IsLastDaysSelected");
            }
        }

        public bool IsSpecificDatesSelected
        {
            get { return _isSpecificDates; }
            set
            {
                _isSpecificDates = value;
                RaisePropertyChanged("IsSpecificDatesSelected");
            }
        }

        /// <summary>
        /// Changing the count outside SetModel also sets IsLastHoursSelected, through the handler.
        /// </summary>
        public int LastHoursCount
        {
            get { return _lastHoursCount; }
            set
            {
                _lastHoursCount = value;
                RaisePropertyChanged("LastHoursCount");
            }
        }

        /// <summary>
        /// Changing the count outside SetModel also sets IsLastDaysSelected, through the handler.
        /// </summary>
        public int LastDaysCount
        {
            get { return _lastDaysCount; }
            set
            {
                _lastDaysCount = value;
                RaisePropertyChanged("LastDaysCount");
            }
        }

        /// <summary>
        /// Text in DateFormat. Editing it selects specific dates, and the selected dates are
        /// recomputed only once both texts parse with the start not after the end.
        /// </summary>
        public string DateStarts
        {
            get { return _dateStarts; }
            set
            {
                _dateStarts = value;
                RaisePropertyChanged("DateStarts");
            }
        }

        public string DateEnds
        {
            get { return _dateEnds1; }
            set
            {
                _dateEnds1 = value;
                RaisePropertyChanged("DateEnds");
            }
        }

        public bool IsDialogOpened
        {
            get { return _isDialogOpened; }
            set
            {
                // Read before the assignment, so setting false on an already closed dropdown does
                // not apply the range again.
                var isValueUpdated = _isDialogOpened != value;
                _isDialogOpened = value;
                RaisePropertyChanged("IsDialogOpened");
                // A close not started by Cancel or ApplyDateRange applies the range, but only when
                // CanExecute allows it. With invalid dates the dropdown closes without applying.
                if (isValueUpdated && !value && !_isClosingDialog)
                {
                    if (ApplyRangeCommand.CanExecute(null))
                        ApplyRangeCommand.Execute(null);
                }
            }
        }

        bool _isDialogOpened;
        bool _allTime;
        bool _today;
        bool _yesterday;
        bool _thisWeek;
        bool _lastWeek;
        bool _thisMonth;
        bool _lastMonth;
        bool _thisYear;
        bool _lastYear;
        bool _isLastHours;
        bool _isLastDays;
        bool _isSpecificDates;
        int _lastHoursCount;
        int _lastDaysCount;
        string _dateStarts;
        string _dateEnds1;
        /// <summary>
        /// A static field, so parsing, formatting and validation in every instance share it, and
        /// changing it affects all of them.
        /// </summary>
        public static string DateFormat = "dd.MM.yyyy";

        #region Commands

        /// <summary>
        /// Applies the selected date range and closes the dropdown
        /// </summary>
        public ICommand ApplyRangeCommand => new RelayCommand(ApplyDateRange, CanApplyDateRange);

        /// <summary>
        /// With specific dates selected, the range can be applied only when both texts parse and
        /// the start is not after the end. Any other choice can always be applied.
        /// </summary>
        bool CanApplyDateRange()
        {
            return IsSpecificDatesSelected == false || DatesAreCorrect();
        }

        /// <summary>
        /// A start equal to the end passes; text that fails to parse, or an end before the start,
        /// returns false without throwing.
        /// </summary>
        bool DatesAreCorrect()
        {
            DateTime start;
            DateTime end;
            if (!DateTime.TryParseExact(DateStarts, DateFormat, null, DateTimeStyles.None, out start))
                return false;

            if (!DateTime.TryParseExact(DateEnds, DateFormat, null, DateTimeStyles.None, out end))
                return false;

            return start <= end;
        }

        /// <summary>
        /// Cancels the selection of date range and closes the dropdown
        /// </summary>
        public ICommand CancelCommand
        {
            // A new command object is created each time this property is read.
            get { return new RelayCommand(Cancel); }
        }

        #endregion Commands

        /// <summary>
        /// Recomputes the selected dates from the current fields. GetModel throws here if specific
        /// dates are selected and their text does not parse.
        /// </summary>
        public void OnSelectedDateChanged()
        {
            OnSelectedDateChanged(GetModel());
        }

        void OnSelectedDateChanged(ReportDateRange model)
        {
            var dateRange = model.GetDateRange();
            // When GetDateRange yields no range, the previous selected dates stay in place.
            if (dateRange == null)
                return;

            SelectedDateStart = dateRange.StartDate;
            SelectedDateEnd = dateRange.EndDate;
        }

        void Cancel()
        {
            //do not raise event
            _isClosingDialog = true;
            // Closing while the flag is set stops the IsDialogOpened setter from applying the
            // unsaved edits.
            IsDialogOpened = false;

            // Restores every field from the last applied range, discarding edits made while the
            // dropdown was open; SetModel also recomputes the selected dates.
            SetModel(LastAppliedDateRange);
            _isClosingDialog = false;
        }

        void ApplyDateRange()
        {
            _isClosingDialog = true;

            var model = GetModel();

            // DateRangeChanged is raised only when Equals reports a difference from the last
            // applied range, and LastAppliedDateRange is replaced at the same time.
            if (!LastAppliedDateRange.Equals(model))
            {
                LastAppliedDateRange = model;

                DateRangeChanged?.Invoke(model);
            }

            // The flag is still set here, so this close does not reach the setter's apply branch
            // and call this method again.
            IsDialogOpened = false;
            _isClosingDialog = false;
        }

        public override string ToString()
        {
            // Ranges shorter than 24 hours show the time as well. For example, a last-12-hours
            // range shows hours and minutes, while a range of a day or more shows dates only.
            if ((SelectedDateEnd - SelectedDateStart).TotalHours < 24)
            {
                return $"{SelectedDateStart.ToString("dd.MM.yyyy H:mm")} - {SelectedDateEnd.ToString("dd.MM.yyyy H:mm")}";
            }

            return $"{SelectedDateStart.ToString("dd.MM.yyyy")} - {SelectedDateEnd.ToString("dd.MM.yyyy")}";
        }

        /// <summary>
        /// IsDialogOpened-independent validation for the two date boxes: trimmed text must match
        /// DateFormat exactly, or the message is returned. Other columns always pass, and a start
        /// after the end is not reported here.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                //validate start date
                if (columnName == "DateStarts")
                {
                    DateTime date;
                    return DateTime.TryParseExact(DateStarts.Trim(), DateFormat, null, DateTimeStyles.None, out date) ? null : "Incorrect format";
                }

                //validate end date
                if (columnName == "DateEnds")
                {
                    DateTime date;
                    return DateTime.TryParseExact(DateEnds.Trim(), DateFormat, null, DateTimeStyles.None, out date) ? null : "Incorrect format";
                }

                return null;
            }
        }

        public string Error { get; set; }

        private void ReportDateRangeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes made by SetModel are ignored; SetModel updates the selected dates itself.
            if (_isConstructing)
                return;

            // Setting a flag here raises its own notification, which re-enters this handler and
            // recomputes before the outer call continues.
            if (e.PropertyName == "LastDaysCount")
                IsLastDaysSelected = true;

            if (e.PropertyName == "LastHoursCount")
                IsLastHoursSelected = true;

            if (e.PropertyName == "DateStarts")
                IsSpecificDatesSelected = true;

            if (e.PropertyName == "DateEnds")
            {
                IsSpecificDatesSelected = true;
            }

            // The computed dates and the dropdown state are skipped so their notifications cannot
            // recompute again. Invalid specific dates are skipped because GetModel would throw on
            // them.
            if ((e.PropertyName == "SelectedDateStart") ||
                (e.PropertyName == "SelectedDateEnd") ||
                (e.PropertyName == "IsDialogOpened") ||
                (IsSpecificDatesSelected && !DatesAreCorrect()))
                return;

            OnSelectedDateChanged();
        }
    }
}
