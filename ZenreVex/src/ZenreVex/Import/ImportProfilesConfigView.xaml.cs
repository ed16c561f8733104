/*
 * Code-behind for a WPF user control whose constructor only loads its markup.
 */
using System.Windows.Controls;

namespace ZenreVex.Import
{    
    public partial class ImportProfilesConfigView : UserControl
    {        
        public ImportProfilesConfigView()
        {            
            this.InitializeComponent();            
        }
    }
}
