using System.Windows;
using System.Windows.Controls;

namespace DockControls
{
    /// <summary>
    /// Interaction logic for BloggerControl.xaml
    /// </summary>

    public partial class BloggerControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML, which holds an empty grid.
        /// </summary>
        public BloggerControl()
        {
            InitializeComponent();
        }
    }
}
