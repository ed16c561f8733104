namespace ZenreVex.Common.Controls.CustomControls.Dialogs.RoomsDialog
{
    /// <summary>
    /// Interaction logic for RoomsDialogView.xaml
    /// </summary>
    public partial class RoomsDialogView
    {
    }
}
