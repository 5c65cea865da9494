/*
 * Code-behind for a XAML user control: the constructor only loads the markup through
 * InitializeComponent, so all content and behaviour come from the XAML.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ResourceLibrary.Utils;
using ValreVia.Views;

namespace RubiconServerControls.Views.Dialogs
{
    /// <summary>
    /// Логика взаимодействия для AddTCODialog.xaml
    /// </summary>
    public partial class AddTCODialog : UserControl
    {
        public AddTCODialog()
        {
            InitializeComponent();
        }
    }
}
