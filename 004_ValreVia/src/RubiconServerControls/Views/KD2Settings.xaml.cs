/*
 * Code-behind for a XAML settings control; construction just loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using ValreVia;
using RubiconServer.Enums.Script;

namespace RubiconServerControls.Views
{
    public partial class KD2Settings: UserControl
    {
        public KD2Settings()
        {
            InitializeComponent();
        }
    }
}
