/*
 * Shows a licence through data binding. The zmiana flag chooses either a licence-change header and
 * text or an expiry-reminder header and text.
 */
using MonitorLicencji.Models;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Informacja o licencji: numer, data ważności i skąd wziąć nową licencję. Licencji nie zmienia.
    /// </summary>
    public partial class LicReminder : Window
    {
        public LicReminder(Licence licence, bool zmiana)
        {
            InitializeComponent();
            // The bindings read the number and expiry date from this licence.
            DataContext = licence;
            if (zmiana)
            {
                WindowHeader.Content = "Zmiana licencji";
                InfoTB.Text = "Nową licencję zamówisz na stronie programu. Otrzymany plik licencji (*.lic) wczytasz w oknie licencji.";
            }
            else
            {
                WindowHeader.Content = "Przypomnienie o licencji";
                InfoTB.Text = "Przedłuż licencję przed upływem daty ważności, aby dalej wysyłać dokumenty do Symfonii.";
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link's address in the system's default handler. Handled stops the
            // hyperlink from navigating on its own.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
