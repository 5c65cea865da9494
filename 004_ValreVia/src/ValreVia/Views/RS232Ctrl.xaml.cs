using System.Windows.Controls;

namespace ValreVia.Views {
    
    /// <summary>
    /// RS232Ctrl
    /// </summary>
    public partial class RS232Ctrl : UserControl {
        
        public RS232Ctrl() {
            // Must run first; named controls such as rs232Type stay null until then.
            InitializeComponent();
        }
    }
}
