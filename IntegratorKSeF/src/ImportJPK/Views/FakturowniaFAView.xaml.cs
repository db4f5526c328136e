/*
 * Shows invoices downloaded from fakturownia.pl and keeps their checked state, which the export
 * reads through Document.GetChecked. A search can replace the list on screen, but the summary
 * always totals every checked invoice, shown or not, and manual matching writes a Symfonia
 * position to all invoices of the same contractor.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Fakturownia;
using ImportJPK.DataModels.Others;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ImportJPK.Views
{
    /// <summary>
    /// Faktury pobrane z fakturownia.pl: lista, wyszukiwanie, zaznaczanie, suma zaznaczonych i
    /// błędy eksportu.
    /// </summary>
    public partial class FakturowniaFAView : UserControl
    {
        public FakturowniaFA Document { get; set; }
        private Window owner;
        private string nip;

        public FakturowniaFAView(List<FakturowniaFaktura> faktury, Window owner, string nip)
        {
            InitializeComponent();
            // Document owns the invoices; the grid only shows lists that it returns.
            Document = new FakturowniaFA(faktury);
            this.owner = owner;
            this.nip = nip;
            FactureList.ItemsSource = Document.GetFaktury();
            SumUp();
        }

        /// <summary>
        /// GetSearchResult porównuje z polami zapisanymi małymi literami, więc fraza też.
        /// </summary>
        private void SearchClick(object sender, RoutedEventArgs e)
        {
            FactureList.ItemsSource = Document.GetSearchResult(SearchPhraseTextBox.Text.ToLower());
        }

        private void SearchPhraseTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                SearchClick(sender, e);
        }

        private void SumUp()
        {
            // Recomputed after every change to the checks; it totals all checked invoices, not
            // just the visible ones.
            FSummaryGrid.DataContext = Document.GetSummary(Document.GetChecked());
        }

        private void DocumentChecked(object sender, RoutedEventArgs e)
        {
            // The header checkbox changes only the rows now listed, so after a search only the
            // found invoices change; ItemsSource must be a List for this cast to work.
            Document.Check((e.OriginalSource as CheckBox).IsChecked.Value, (List<FakturowniaFaktura>)FactureList.ItemsSource);
            SumUp();
        }

        private void Check(object sender, MouseButtonEventArgs e)
        {
            FakturowniaFaktura faktura = (sender as DataGridCell).DataContext as FakturowniaFaktura;
            faktura.IsChecked = !faktura.IsChecked;
            SumUp();
        }

        private void DataGridRow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Space)
                return;
            // Each selected row is flipped on its own, so a mixed selection swaps states instead
            // of all becoming checked; ToList takes a snapshot before anything changes.
            foreach (FakturowniaFaktura faktura in FactureList.SelectedItems.Cast<FakturowniaFaktura>().ToList())
                faktura.IsChecked = !faktura.IsChecked;
            SumUp();
        }

        /// <summary>
        /// Pozycja wybrana w kartotece Symfonii trafia do wszystkich faktur tego kontrahenta.
        /// </summary>
        private void UzgodnijRecznie(object sender, RoutedEventArgs e)
        {
            Uzgadniator uzg = new Uzgadniator(owner, nip);
            Kontrahent kont = ((sender as FrameworkElement).DataContext as FakturowniaFaktura).Kontrahent;
            int position = uzg.Uzgodnij(kont);
            // A result of 0 is taken as no choice, and the invoices stay as they were.
            if (position != 0)
            {
                // Walks Document.Faktury rather than the list on screen, so invoices hidden by a
                // search are updated too.
                foreach (FakturowniaFaktura faktura in Document.Faktury)
                {
                    if (faktura.Kontrahent.Equals(kont))
                    {
                        faktura.Kontrahent.Pozycja = position;
                        faktura.Kontrahent.IsNewKontrahent = Kontrahent.IsNewKontrahentStatus.Istniejacy;
                    }
                }
                // The properties were changed in place, so the grid is refreshed rather than given
                // a new source.
                FactureList.Items.Refresh();
            }
        }
    }
}
