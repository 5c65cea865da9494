/*
 * Code-behind for a XAML user control; construction just loads the markup and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using RubiconServer.Extensions;

namespace RubiconServerControls.Views.Dialogs
{
    public partial class CopySettingsDialog : UserControl
    {
        public CopySettingsDialog()
        {
            InitializeComponent();
        }
    }
}
