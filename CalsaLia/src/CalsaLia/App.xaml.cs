/*
 * Starts the WPF application. It applies an optional configured UI culture, then checks for .NET
 * Framework 4.6, for a 64-bit OS or the bundled PostgreSQL binaries, and that no other instance is
 * running. It then hooks three sources of unhandled exceptions, registers the dispatcher and a GC
 * notifier with Workflow, and shows a splash screen while metadata loads, old data converts and
 * Loader runs, replacing it with the main window on success. Both exception handlers share
 * ApplicationHelper.IsUnhandledExceptionCatched and IsShuttingDown, so a fatal error is logged,
 * tracked and shown in a dialog before the app exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Windows.Threading;
using Common;
using Gurock.SmartInspect;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Telemetry;

namespace CalsaLia
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            LanguageHelper.OnPreviewApplicatonLoading();
            if (ConfigLanguage.I.CustomLanguage.HasValue)
            {
                // Only English maps to "en-US"; every other configured language value maps to
                // "ru".
                string culture = ConfigLanguage.I.CustomLanguage.Value == Languages.English ? "en-US" : "ru";
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                // WPF elements format bindings with their Language property rather than the thread
                // culture, so the default is overridden here, before any window is created, for
                // the chosen culture to reach the UI.
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            }
            if (!DotNetVersionHelper.Is46RCOrHigher())
            {
                Hyperlink hyperlink = new Hyperlink(new Run(".Net Framework 4.6")) { NavigateUri = new Uri("http://www.google.com/?gws_rd=cr,ssl&ei=CJxOVuD1IYKLuwSsm4CACw#q=.net+framework+4.6") };
                // Clicking the link opens it with the shell and then ends the application.
                hyperlink.RequestNavigate += delegate (object sender, RequestNavigateEventArgs ee)
                {
                    Process.Start(ee.Uri.ToString());
                    ApplicationHelper.ShutDown();
                };
                Window window = new Window();
                window.Content = new TextBlock
                {
                    FontSize = 18,
                    Margin = new Thickness(20)
                }.WithInlines(new Inline[]
                {
                    new Run("Please, install "),
                    hyperlink
                });
                window.SizeToContent = SizeToContent.WidthAndHeight;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // ShowDialog blocks until the user closes the prompt; the method then shuts down
                // and returns, so nothing else starts.
                window.ShowDialog();
                Current?.Shutdown();
                return;
            }
            // A 32-bit OS is accepted only when the bundled PostgreSQL bin directory exists.
            if (!Environment.Is64BitOperatingSystem)
            {
                if (!Directory.Exists(PgBundledServerHelper.PgsqlBinDirectory))
                {
                    MessageBox.Show("32bit OS is not supported by this instanse. Please, download 32bit installer of CalsaLia");
                    ApplicationHelper.ShutDown();
                }
            }
            // A second instance is told and exits before any exception handlers or windows are set
            // up.
            if (ApplicationInstanceHelper.IsAnotherInstanceExisted(5000))
            {
                MessageBox.Show("Another process of \"CalsaLia.exe\" running.");
                Current.Shutdown();
                return;
            }
            // Exceptions on the UI dispatcher, from UnhandledExceptionMonitor and from unobserved
            // tasks all lead to the same log, telemetry, dialog and shutdown sequence.
            Dispatcher.UnhandledException += DispatcherOnUnhandledException;
            UnhandledExceptionMonitor.UnhandledException += OnUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += new EventHandler<System.Threading.Tasks.UnobservedTaskExceptionEventArgs>(UnobservedTaskException);

            Workflow.RegisterInstance(Current.Dispatcher);
            Workflow.RegisterInstance(new GCNotifier(new GCLogger(), 50));
            // With explicit shutdown, closing the splash screen, the first window, does not end
            // the app; only ApplicationHelper.ShutDown or Shutdown does.
            Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            LoadAndShowMainWindow();
        }

        private void UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            OnUnhandledException(e.Exception);
        }

        private void OnUnhandledException(Exception exception)
        {
            // The flag is set first so that a later dispatcher exception is ignored instead of
            // opening a second dialog.
            ApplicationHelper.IsUnhandledExceptionCatched = true;
            if (ApplicationHelper.IsShuttingDown)
            {
                LogSessions.Main.LogException("Unhanlded exception while shutting down in a background thread", exception);
                return;
            }
            LogSessions.Main.LogException("Unhandled exception in background thread", exception, Level.Fatal);
            Telemetric.Main.TrackException(exception, new Dictionary<string, string> {{"Is Fatal", "true"}});
            Telemetric.Main.Flush();
            // The dialog must run on the STA UI thread; when a task comes back, Wait blocks this
            // thread until the dialog closes, so ShutDown runs only afterwards.
            DispatcherHelper.InvokeIfNotSTA(() =>
            {
                new CriticalErrorDialogWindow {DataContext = new CriticalErrorDialogViewModel(exception), Topmost = true}.ShowDialog();
            }, DispatcherPriority.Send)?.Wait();
            ApplicationHelper.ShutDown();
        }

        private void DispatcherOnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Exception exception = e.Exception;
            // When a background exception is already being handled, this returns with e.Handled
            // left false, so WPF's default handling applies.
            if (ApplicationHelper.IsUnhandledExceptionCatched)
            {
                return;
            }
            ApplicationHelper.IsUnhandledExceptionCatched = true;
            if (ApplicationHelper.IsShuttingDown)
            {
                LogSessions.Main.LogException("Unhanlded exception while shutting down in the main thread", exception);
                e.Handled = true;
                return;
            }
            LogSessions.Main.LogException("Unhandled exception in main thread", exception, Level.Fatal);
            Telemetric.Main.TrackException(exception, new Dictionary<string, string> {{"Is Fatal", "true"}});
            Telemetric.Main.Flush();
            // Marking the exception handled stops WPF from ending the process, leaving the dialog
            // and ShutDown to control the exit.
            e.Handled = true;
            new CriticalErrorDialogWindow {DataContext = new CriticalErrorDialogViewModel(exception), Topmost = true}.ShowDialog();
            ApplicationHelper.ShutDown();
        }

        /// <summary>
        /// Being async void, any exception after the await goes to the dispatcher and reaches
        /// DispatcherOnUnhandledException.
        /// </summary>
        private async void LoadAndShowMainWindow()
        {
            Telemetric.TrackEvent(TeleEvents.ApplicationStarted);
            SplashScreenViewModel splashScreenViewModel = new SplashScreenViewModel();
            SplashScreen splashForm = new SplashScreen();
            splashForm.DataContext = splashScreenViewModel;
            splashForm.Show();
            // Metadata loading and conversion run on the UI thread before the first await; their
            // time in milliseconds is sent as a telemetry metric.
            Stopwatch stopwatch = Stopwatch.StartNew();
            ModelModule.LoadProtoMetadata();
            new ConvertFrom2_0Lib.MainConverter().Convert();
            stopwatch.Stop();
            Telemetric.Main.TrackMetric(TeleMetrics.ConvertionFromOldTime, stopwatch.ElapsedMilliseconds, null);
            if (await Loader.LoadAsync(splashScreenViewModel))
            {
                splashForm.Close();
                new MainWindow {DataContext = new MainWindowViewModel()}.Show();
            }
            else
            {
                // On a failed load the main window is never shown and the application exits.
                ApplicationHelper.ShutDown();
            }
        }
    }
}
