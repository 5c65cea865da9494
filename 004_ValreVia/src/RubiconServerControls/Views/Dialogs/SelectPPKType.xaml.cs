/*
 * Code-behind for a XAML user control that only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RubiconServerControls.Views.Dialogs
{
    public partial class SelectPPKType : UserControl
    {
        public SelectPPKType()
        {
            InitializeComponent();
        }
    }
}
