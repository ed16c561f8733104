/*
 * Code-behind for the dark range research window, whose constructor builds the window's content
 * from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ObteTia;

namespace ZenreVex.RangeResearch;

/// <summary>
/// Interaction logic for RangeResearchWindowDark.xaml
/// </summary>
public partial class RangeResearchWindowDark : MaterialWindow
{
    public RangeResearchWindowDark()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The splitter drag events end here with no effect.
    /// </summary>
    private void OnSplitterDragged(object sender, DragDeltaEventArgs e)
    {
    }

    private void OnSplitterDragCompleted(object sender, DragCompletedEventArgs e)
    {
    }
}
