using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.Database.Services;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;
using ZenreVex.RangeResearch;
using ZenreVex.Replayer;
using ZenreVex.Telemetry;
using HudBase;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex
{
    public class ZenreVexModule
    {
        public void Initialize(IEventAggregator eventAggregator = null)
        {
            LogSessions.Main.EnterMethod("ZenreVexModule.Initialize");
            System.Diagnostics.Trace.Close();
            LogSessions.Main.LogMessage("Creating memory provider...");
#if !DEBUG
            ZenreVex.Telemetry.Telemetric.Main.TrackMetric(TeleMetrics.AvailableMemoryMb, new MemoryProvider(LogSessions.Main).GetAvailableMemoryMb());
            LogSessions.Main.LogMessage("Memory counter created");
#endif
            Workflow.RegisterInstance(new MemoryLogger().Start());
            Workflow.RegisterInstance(new MemoryMonitor(new ImportMemoryLimitPolicy(8000), 10000, LogSessions.Main).Start());
            new global::Common.CommonModule().Initialize(eventAggregator);
            new Common.CommonModule().Initialize();
            new ModelModule().Initialize();
            new DatabaseModule().Initialize();
            new EditorModule().Initialize();
            new ReplayerModule().Initialize();
            new ImportModule().Initialize();
            new DataViewModule().Initialize();
            new LicenseModule().Initialize();
            Workflow.RegisterInstance(new HudBaseController());
            new HudModule().Initialize();

            PacksProvider.CheckUserPacksIds();
            new RangeResearchModule().Init();

            LogSessions.Main.LogString("PacksProvider.UsedPacksIds",
                PacksProvider.UsedPacksIds?.AggregateToStr(", "));
            Workflow.RegisterInstance<IMarkedHandsProvider>(new MarkedHandsProvider().Load());
            LogSessions.Main.LeaveMethod("ZenreVexModule.Initialize");
        }

        public static void OverrideMetadata()
        {
#if !DEBUG
            TextBlock.FontFamilyProperty.OverrideMetadata(typeof(TextBlock),
                new FrameworkPropertyMetadata(new FontFamily(new Uri("pack://application:,,,/obteTia;component/", UriKind.Absolute), "./Resources/Roboto/#Roboto")));
            TextElement.FontFamilyProperty.OverrideMetadata(typeof(TextElement),
                new FrameworkPropertyMetadata(new FontFamily(new Uri("pack://application:,,,/obteTia;component/", UriKind.Absolute), "./Resources/Roboto/#Roboto")));
            ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(DependencyObject),
                new FrameworkPropertyMetadata(int.MaxValue));
#endif
        }
    }
}
