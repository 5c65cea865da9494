using System.Windows.Controls;

namespace ValreVia.UI.Views
{
    /// <summary>
    /// Логика взаимодействия для About.xaml
    /// </summary>
    public partial class About : UserControl
    {
        #region Constructors

        /// <summary>
        /// The XAML defines only an empty Grid, so this panel shows no content.
        /// </summary>
        public About()
        {
            InitializeComponent();
        }

        #endregion
    }
}
