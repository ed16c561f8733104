/*
 * Declares an empty WPF UserControl class for the tournament players filter.
 */
using System.Windows.Controls;

namespace ZenreVex.Database
{

    public class PlayersTournamentsFilterView : UserControl
    {
    }
}
