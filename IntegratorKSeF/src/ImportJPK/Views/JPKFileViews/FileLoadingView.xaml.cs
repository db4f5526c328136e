/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout and adds
 * nothing else.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ImportJPK.Views.JPKFileViews
{
    /// <summary>
    /// Interaction logic for FileLoadingView.xaml
    /// </summary>
    public partial class FileLoadingView : UserControl
    {
        public FileLoadingView()
        {
            InitializeComponent();
        }
    }
}
