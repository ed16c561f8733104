using Common;

namespace ZenreVex.Config
{
    /// <summary>The settings window's registration dialog, which ConfigViewModel holds (RegistrationDialog); nothing in it is read or set yet.</summary>
    public class RegistrationDialogViewModel : ObservableObject
    {
    }
}
