/*
 * Shows contractors in a grid, optionally with a search box that filters the rows as the text
 * changes, and mirrors the selected contractor's position into ContractorPoz.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.Tools;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ImportJPK.Views
{
    /// <summary>
    /// Kartoteka kontrahentów Symfonii. ContractorPoz pokazuje pozycję zaznaczonego kontrahenta
    /// ("" gdy żaden).
    /// </summary>
    public partial class KontrahenciGridView : UserControl
    {
        public KontrahenciGridView(List<Kontrahent> kontrahenci, bool szukaj)
        {
            InitializeComponent();
            KontrahenciGrid.ItemsSource = kontrahenci;
            SearchSP.Visibility = szukaj ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Fraza szukana w skrócie, nazwie i NIP-ie, bez względu na wielkość liter.
        /// </summary>
        private void SearchTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            string phrase = SearchTB.Text;
            // Each keystroke replaces the predicate on the list's default view, so the filter also
            // affects other controls bound to the same list.
            CollectionViewSource.GetDefaultView(KontrahenciGrid.ItemsSource).Filter = o =>
            {
                // The cast holds because ItemsSource is the contractor list given to the
                // constructor.
                Kontrahent k = (Kontrahent)o;
                return k.Kod.Match(phrase) || k.Nazwa.Match(phrase) || k.NIP.Match(phrase);
            };
        }

        private void KontrahenciGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no selection the label is set to an empty string.
            ContractorPoz.Content = (KontrahenciGrid.SelectedItem as Kontrahent)?.Pozycja.ToString() ?? "";
        }
    }
}
