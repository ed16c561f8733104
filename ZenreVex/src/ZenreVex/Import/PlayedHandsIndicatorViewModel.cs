/*
 * Counts the hands with a hero that auto-import reports and shows an hourly rate for them.
 * OnHandAutoImported runs on the import thread: it counts each such hand while
 * AutoImportWorker.IsStarted, starts a dispatcher timer on the first one and recomputes Speed.
 * OnUpdateTimerTIck marks the indicator inactive after a quiet spell, and both methods take
 * lockObject. IsActive drives a stopwatch that runs only while active, so Speed divides hands by
 * active time rather than by wall-clock time.
 */
using System;
using System.Diagnostics;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public class PlayedHandsIndicatorViewModel : ObservableObject
    {
        #region Settings

        /// <summary>
        /// Если не имели рук в течении этого интервала, то считаем за паузу и таймер скорости приостанавливается
        /// </summary>
        public static int InactiveIntervalMs = 150000;

        /// <summary>
        /// Интервал срабатывания таймера обновляющего скорость
        /// </summary>
        public static int UpdateTimerIntervalMs = 30000;

        #endregion

        private bool isVisible = false;
        private bool isActive = false;
        private string toolTip;
        private int handsPlayed = 0; //Сыгранные руки с момента старта импорта
        private double speed = 0; //Скорость при импорте в час
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                this.isVisible = value;
                this.RaisePropertyChanged("IsVisible");
            }
        }
        /// <summary>
        /// Only a change from false to true starts the stopwatch, and only a change from true to
        /// false stops it. Stopwatch.Start resumes without resetting, so Elapsed adds up every
        /// active period.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (!isActive && value)
                {
                    stopwatch.Start();
                }
                else if (isActive && !value)
                {
                    stopwatch.Stop();
                }

                isActive = value;

                this.RaisePropertyChanged("IsActive");
            }
        }
        public string ToolTip
        {
            get
            {
                return toolTip;
            }
            set
            {
                this.toolTip = value;
                this.RaisePropertyChanged("ToolTip");
            }
        }
        public int HandsPlayed
        {
            get
            {
                return handsPlayed;
            }
            set
            {
                this.handsPlayed = value;
                this.RaisePropertyChanged("HandsPlayed");
            }
        }
        public double Speed
        {
            get
            {
                return speed;
            }
            set
            {
                this.speed = value;
                this.RaisePropertyChanged("Speed");
            }
        }

        private DispatcherTimer updateTimer = new DispatcherTimer();
        private DateTime datePlayed;
        private DateTime dateLastPlayed;

        private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Становится true после того как сыграли первую руку при вкл. импорте
        /// </summary>
        public bool FirstHandPlayed = false;

        /// <summary>
        /// OnHandAutoImported and OnUpdateTimerTIck run on different threads and share this lock,
        /// so dateLastPlayed, the counters and IsActive are all changed under one lock.
        /// </summary>
        private object lockObject = new object();

        private AutoImportWorker autoImportWorker;

        /// <summary>
        /// Этот метод вызывается из того потока в котором были обработана и сохранена в базу рука
        /// </summary>
        public void OnHandAutoImported(Hand hand)
        {
            lock (this.lockObject)
            {
                if (!hand.HasHero)
                {
                    return;
                }

                if (!AutoImportWorker.IsStarted)
                {
                    return;
                }

                // The timer is set up and subscribed only on the first counted hand, so no tick
                // runs before dateLastPlayed has a value.
                if (!this.FirstHandPlayed)
                {
                    this.datePlayed = DateTime.Now;
                    this.FirstHandPlayed = true;

                    this.updateTimer.Interval = TimeSpan.FromMilliseconds(UpdateTimerIntervalMs);
                    this.updateTimer.Tick += (x, y) => OnUpdateTimerTIck();
                    this.updateTimer.Start();
                }

                this.dateLastPlayed = DateTime.Now;

                this.HandsPlayed++;

                // Speed is computed before IsActive is set, so on the first hand the stopwatch has
                // not run yet and Speed is 0. Example: 120 hands over 0.5 active hours gives 240.
                // With half a second or less of active time, the result is 0 instead of a division
                // by a near-zero time.
                this.Speed = this.stopwatch.Elapsed.TotalSeconds <= 0.5 ? 0 : Math.Round(this.HandsPlayed / this.stopwatch.Elapsed.TotalHours);

                this.IsActive = true;

                this.IsVisible = true;//Отображаем индикатор только после того как в первый раз будет разыграли руку.
            }
        }

        public void OnUpdateTimerTIck()
        {
            lock (this.lockObject)
            {
                // With InactiveIntervalMs at 150000, a tick that comes 150 seconds or more after
                // the last hand clears IsActive and pauses the stopwatch. The next hand sets
                // IsActive again and resumes timing.
                TimeSpan span = DateTime.Now - dateLastPlayed;
                if (span.TotalMilliseconds >= InactiveIntervalMs)
                {
                    this.IsActive = false;
                }
            }
        }
    }
}
