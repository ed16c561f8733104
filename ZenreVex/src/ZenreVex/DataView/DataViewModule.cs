/*
 * Registers the data view's shared services with Workflow: an unchecked-hands service under its
 * interface, an event aggregator and a report filter repository.
 */
using Common;

using ZenreVex.DataView.Reports;

namespace ZenreVex.DataView {
  public class DataViewModule {
    public void Initialize()
    {
      Workflow.RegisterInstance<IUncheckedHandsService>(new UncheckedHandsService());
      Workflow.RegisterInstance(new FiltersDataChangedEventAggregator());
      Workflow.RegisterInstance(new ReportFilterFileInfoRepository(new ReportFilterSaveLoad()));      
    }
  }
}
