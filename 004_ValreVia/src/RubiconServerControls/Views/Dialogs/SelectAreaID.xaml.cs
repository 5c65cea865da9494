/*
 * Code-behind for a XAML user control; the constructor loads the markup and the class adds nothing
 * else.
 */
using ValreVia;
using ResourceLibrary.Utils;
using System.Windows;
using System.Windows.Controls;

namespace RubiconServerControls.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectAreaID.xaml
    /// </summary>
    public partial class SelectAreaID : UserControl
    {


        public SelectAreaID()
        {
            InitializeComponent();
        }

    }
}
