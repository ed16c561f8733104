/*
 * Runs the range research window with three parts: a cloned report tree, a pool of report view
 * models and a navigation menu. Selecting a report in the tree makes the pool select that report's
 * view model. Creating or cloning a report switches the selected view model's name into edit mode.
 */
using System.Windows;
using Common;
using ZenreVex.Common;

namespace ZenreVex.RangeResearch;

public class RangeResearchWindowViewModel : ObservableObject
{
    private MultiEntityRootFolder<RangeReport> _reportsTree;
    private NavigationMenuViewModel _navigationMenu;
    private ViewModelsPool<RangeReport, RangeReportViewModel> _entitiesPool;

    /// <summary>Range research: a tree of its own over the range reports, the view models of the reports opened from it
    /// (a report created or cloned in the tree opens with its name to edit), and the navigation menu.</summary>
    public RangeResearchWindowViewModel()
    {
        ReportsTree = TreeHelper.CloneMultiEntityTree<RangeReport>();
        EntitiesPool = new ViewModelsPool<RangeReport, RangeReportViewModel>(x => new RangeReportViewModel(x));
        NavigationMenu = new NavigationMenuViewModel(ZenreVex.Properties.RangeResearch.RangeResearchName);
        ReportsTree.SelectedEntityChanged += OnSelectedTreeElementChanging;
        ReportsTree.EntityCreated += OnRequestRename;
        ReportsTree.EntityCloned += OnRequestDuplicate;
    }

    /// <summary>
    /// Each of these setters raises PropertyChanged so that bound views pick up a replaced tree,
    /// menu or pool.
    /// </summary>
    public MultiEntityRootFolder<RangeReport> ReportsTree
    {
        get => _reportsTree;
        set
        {
            _reportsTree = value;
            RaisePropertyChanged(nameof(ReportsTree));
        }
    }

    public NavigationMenuViewModel NavigationMenu
    {
        get => _navigationMenu;
        set
        {
            _navigationMenu = value;
            RaisePropertyChanged(nameof(NavigationMenu));
        }
    }

    public ViewModelsPool<RangeReport, RangeReportViewModel> EntitiesPool
    {
        get => _entitiesPool;
        set
        {
            _entitiesPool = value;
            RaisePropertyChanged(nameof(EntitiesPool));
        }
    }

    /// <summary>
    /// A null selection is ignored. Selecting the report that is already shown does not call
    /// SelectModel again.
    /// </summary>
    private void OnSelectedTreeElementChanging(RangeReport obj)
    {
        if (obj == null) return;
        if (EntitiesPool.SelectedItem?.Model == obj) return;
        EntitiesPool.SelectModel(obj);
    }

    /// <summary>
    /// This acts on whatever item the pool has selected at the time; it does not select the new
    /// tree item itself.
    /// </summary>
    private void OnRequestRename(MultiEntityTreeItem<RangeReport> _)
        => EntitiesPool.SelectedItem.IsNameInEditMode = true;

    private void OnRequestDuplicate(MultiEntityTreeItem<RangeReport> obj)
        => EntitiesPool.SelectedItem.IsNameInEditMode = true;
}
