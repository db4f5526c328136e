using System.Windows;

namespace ImportJPK
{
    /// <summary>
    /// Logika interakcji dla klasy MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public static string SessionToken { get; set; }

        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
