using System.Windows.Controls;

namespace RubiconServerControls.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ChangeVersionDialog.xaml
    /// </summary>
    public partial class ChangeVersionDialog : UserControl
    {
        /// <summary>
        /// Only builds the XAML; the checks of the target type are bound from the DataContext.
        /// </summary>
        public ChangeVersionDialog()
        {
            InitializeComponent();
        }
    }
}
