/*
 * Shows the invoices of a JPK_FA file, sales or purchase, behind IJPKFileView, so the export code
 * can get the document, the counts and the gross totals without knowing the file type. The search
 * bar drives the list: every icon except ShowErrors runs the search again with the bar's options.
 * The checked state lives on the invoices in Document, so the summary and the export both see
 * checks made under any filter, and manual contractor matching updates every invoice of that
 * contractor.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.User;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ImportJPK.Views.JPKFileViews
{
    /// <summary>
    /// Widok pliku JPK_FA (sprzedaż albo zakup): lista faktur po filtrze dat, wyszukiwanie,
    /// zaznaczanie, suma zaznaczonych i faktury z błędami.
    /// </summary>
    public partial class JPKFAView : UserControl, IJPKFileView
    {
        private Window owner;
        public JPK_FA Document { get; set; }
        public Operation Operation { get; set; }
        public FKUser User { get; set; }

        public JPKFAView(JPK_FA document, MonitorLicencji.Models.Licence licence, Operation operation, XMLReader reader, FKUser user, Year currentYear, Window owner)
        {
            InitializeComponent();
            Document = document;
            Operation = operation;
            User = user;
            this.owner = owner;
            // This is a static setting, so the view built most recently decides the user for that
            // window.
            SymfoniaKontrahenciWindow.User = user;
            SearchBar.IconClickedEvent += SearchBar_IconClicked;
            // Pierwsze wyszukiwanie nakłada filtr dat wybrany w DateSelectionWindow.
            FactureList.ItemsSource = Document.GetSearchResult(SearchBar.GetSearchOptions());
            SumUp();
        }

        public JPKDocument GetDocument()
        {
            return Document;
        }

        public int GetCount(bool check)
        {
            // With check false it counts GetFaktury, not the filtered list on screen.
            return (check ? Document.GetChecked() : Document.GetFaktury()).Count;
        }

        public double GetBrutto(bool check)
        {
            // Sums Brutto as stored on the invoices, e.g. invoices of 100 and 23.50 give 123.5.
            return (check ? Document.GetChecked() : Document.GetFaktury()).Sum(f => f.Brutto);
        }

        public void ShowErrors()
        {
            // Replaces the list with the invoices in error, while the summary still totals the
            // checked ones.
            FactureList.ItemsSource = Document.GetErrors();
            SumUp();
        }

        public void ApplySettings(RateSettings settings, ExportWg export)
        {
            // The export mode is passed on as well, which the JPK_V7M view does not do.
            Document.ApplyRateSettings(settings, export);
        }

        /// <summary>
        /// "ShowErrors" pokazuje faktury z błędami; każda inna ikona (Search, Refresh, HideErrors)
        /// wyszukuje od nowa według opcji paska.
        /// </summary>
        private void SearchBar_IconClicked(string operation, SearchOptions options)
        {
            if (operation == "ShowErrors")
            {
                ShowErrors();
                return;
            }
            FactureList.ItemsSource = Document.GetSearchResult(options);
            SumUp();
        }

        private void SumUp()
        {
            FSummaryGrid.DataContext = Document.GetSummary(Document.GetChecked());
        }

        private void DocumentChecked(object sender, RoutedEventArgs e)
        {
            // The header checkbox changes only the listed rows; ItemsSource must be a
            // List<Faktura_FA> for the cast.
            Document.Check((e.OriginalSource as CheckBox).IsChecked.Value, (List<Faktura_FA>)FactureList.ItemsSource);
            SumUp();
        }

        private void Check(object sender, MouseButtonEventArgs e)
        {
            Faktura_FA faktura = (sender as DataGridCell).DataContext as Faktura_FA;
            faktura.IsChecked = !faktura.IsChecked;
            SumUp();
        }

        private void DataGridRow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Space)
                return;
            // Each selected row is flipped on its own, so a mixed selection swaps states; ToList
            // takes a snapshot first.
            foreach (Faktura_FA faktura in FactureList.SelectedItems.Cast<Faktura_FA>().ToList())
                faktura.IsChecked = !faktura.IsChecked;
            SumUp();
        }

        /// <summary>
        /// Pozycja wybrana w kartotece Symfonii trafia do wszystkich faktur tego kontrahenta.
        /// </summary>
        private void UzgodnijRecznie(object sender, RoutedEventArgs e)
        {
            Uzgadniator uzg = new Uzgadniator(owner, User.NIP);
            Kontrahent kont = ((sender as FrameworkElement).DataContext as Faktura_FA).Kontrahent;
            // A result of 0 means no position was chosen, so nothing changes.
            int position = uzg.Uzgodnij(kont);
            if (position != 0)
            {
                // Goes through Document.FakturyPelne instead of the rows on screen, so the update
                // does not depend on the current search.
                foreach (Faktura_FA faktura in Document.FakturyPelne)
                {
                    if (faktura.Kontrahent.Equals(kont))
                    {
                        faktura.Kontrahent.Pozycja = position;
                        faktura.Kontrahent.IsNewKontrahent = Kontrahent.IsNewKontrahentStatus.Istniejacy;
                    }
                }
                // Refresh shows the changes made in place without resetting the list.
                FactureList.Items.Refresh();
            }
        }
    }
}
