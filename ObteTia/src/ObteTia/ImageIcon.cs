using System.Windows.Controls;

namespace ObteTia
{
    /// <summary>
    /// A clickable icon: a button whose content is the image drawn (the hand view's hand plot icon), styled by its user.
    /// </summary>
    public class ImageIcon : Button
    {
    }
}
