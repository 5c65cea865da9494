/*
 * Code-behind for a XAML user control; the constructor only loads the markup, and no logic lives
 * in this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace RubiconServerControls.Views.Dialogs
{
    /// <summary>
    /// Логика взаимодействия для CardReaderDialog.xaml
    /// </summary>
    public partial class CardReaderDialog : UserControl
    {
        public CardReaderDialog()
        {
            InitializeComponent();
        }
    }
}
