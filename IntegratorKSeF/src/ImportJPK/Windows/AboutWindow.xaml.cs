/*
 * Shows a borderless about window in two forms. The parameterless constructor makes the window
 * transparent and screen-centred, hides the close button and relabels the licence title, but fills
 * in no version or limit text. The owner constructor centres the window on its owner and fills in
 * the version and the document limit read from the licence data.
 */
using ImportJPK.DataModels;
using ImportJPK.Tools;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Navigation;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            this.WindowStyle = WindowStyle.None;
            this.AllowsTransparency = true;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.Background = new SolidColorBrush(Colors.Transparent);

            CloseBtn.Visibility = Visibility.Collapsed;
            LicTitleTB.Text = "Strona internetowa";
        }
        public AboutWindow(Window owner)
        {
            InitializeComponent();
            this.Owner = owner;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ContentInit();
        }

        /// <summary>
        /// A licence document limit of 0 is shown as no limit, and any other value is printed: 500
        /// gives the "do 500 dokumentów" text. If reading the licence throws, the empty catch keeps
        /// the text boxes' XAML content.
        /// </summary>
        private void ContentInit()
        {
            try
            {
                MonitorLicencji.Models.Licence lic = Encoder.GetEncryptedData();

                VersionTextBox.Text = $"wersja {Constants.Version}.{Constants.Build}";

                if (lic.FunLimitDok == 0)
                {
                    LimitTextBox.Text = $"Integrator KSeF & JPK bez limitu dokumentów";
                }
                else
                {
                    LimitTextBox.Text = $"Integrator KSeF & JPK do {lic.FunLimitDok} dokumentów";
                }
            }
            catch { }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            ProcessStartInfo start = new ProcessStartInfo(e.Uri.AbsoluteUri);
            Process.Start(start);
            // Marking the event handled stops the Hyperlink from navigating on its own once the
            // process has been started.
            e.Handled = true;
        }
    }
}
