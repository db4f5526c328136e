/*
 * A confirmation dialog that is built and shown by the static Show. Show returns Yes only when
 * Wyslij was clicked.
 */
using System.Collections.Generic;
using System.Windows;
using ImportJPK.DataModels.Others;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Potwierdzenie wysyłki do bufora: źródło, liczba dokumentów i suma brutto. Z wyborem definicji
    /// ustawiona definicja i rejestr zastępują te z dokumentów; bez niego oba są null.
    /// </summary>
    public partial class WysylanieDokumentowDoBuforaWindow : Window
    {
        public WysylanieDokumentowDoBuforaWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ilosc is displayed as given. brutto gets two decimals and group separators in the
        /// current culture; for example, 1234.5 becomes 1,234.50 under an English culture.
        /// </summary>
        public static (MessageBoxResult Result, DefinicjaDokumentu Definition, Rejestr Rejestr) Show(string zrodlo, string ilosc, double brutto,
            List<DefinicjaDokumentu> definicje, List<Rejestr> rejestry, bool wyborDefinicji)
        {
            var window = new WysylanieDokumentowDoBuforaWindow();
            window.ZrodloTB.Text = "Źródło: " + zrodlo;
            window.IloscTB.Text = "Liczba dokumentów: " + ilosc;
            window.BruttoTB.Text = "Wartość brutto: " + brutto.ToString("N2");
            window.DefinicjeCB.ItemsSource = definicje;
            window.RejestryCB.ItemsSource = rejestry;
            window.WyborPanel.Visibility = wyborDefinicji ? Visibility.Visible : Visibility.Collapsed;

            // DialogResult becomes true only through Wyslij_Click. Closing the window any other
            // way gives No, with both choices null.
            if (window.ShowDialog() != true)
                return (MessageBoxResult.No, null, null);
            // When the picker is hidden or nothing is selected, the as casts give null.
            return (MessageBoxResult.Yes, window.DefinicjeCB.SelectedItem as DefinicjaDokumentu, window.RejestryCB.SelectedItem as Rejestr);
        }

        private void Wyslij_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal window also closes it.
            DialogResult = true;
        }
    }
}
