/*
 * Shows the warehouse documents of a JPK_MAG file behind IJPKFileView, so the export code gets the
 * document, the count and the value. Unlike the invoice views, it starts from all of Zapisy rather
 * than a date-filtered search and has no manual contractor matching. The checked state lives on
 * each Magazyn, and the summary counts and values the checked ones whatever the list shows.
 */
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.XMLDataModels;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ImportJPK.Views.JPKFileViews
{
    /// <summary>
    /// Widok pliku JPK_MAG: lista dokumentów magazynowych, wyszukiwanie, zaznaczanie, liczba i
    /// wartość zaznaczonych oraz dokumenty z błędami.
    /// </summary>
    public partial class JPKMAGView : UserControl, IJPKFileView
    {
        public JPK_MAG Document { get; set; }

        public JPKMAGView(JPK_MAG document)
        {
            InitializeComponent();
            Document = document;
            SearchBar.IconClickedEvent += SearchBar_IconClicked;
            // No first search is run, so every entry is listed at the start.
            DocumentList.ItemsSource = Document.Zapisy;
            SumUp();
        }

        public JPKDocument GetDocument()
        {
            return Document;
        }

        public int GetCount(bool check)
        {
            return (check ? Document.GetChecked() : Document.Zapisy).Count;
        }

        public double GetBrutto(bool check)
        {
            // The value comes from the document's GetSummary and is converted to double for the
            // send window.
            return (double)Document.GetSummary(check ? Document.GetChecked() : Document.Zapisy);
        }

        public void ShowErrors()
        {
            // The summary is not recomputed here or after a search, because neither changes which
            // entries are checked.
            DocumentList.ItemsSource = Document.GetErrors();
        }

        /// <summary>
        /// Dokumenty magazynowe nie mają waluty, więc nie ma kursów do ustawienia.
        /// </summary>
        public void ApplySettings(RateSettings settings, ExportWg export)
        {
        }

        /// <summary>
        /// "ShowErrors" pokazuje dokumenty z błędami; każda inna ikona wyszukuje od nowa.
        /// </summary>
        private void SearchBar_IconClicked(string operation, SearchOptions options)
        {
            if (operation == "ShowErrors")
                ShowErrors();
            else
                DocumentList.ItemsSource = Document.GetSearchResult(options);
        }

        /// <summary>
        /// Wartość zaznaczonych dokumentów idzie w polu Brutto podsumowania.
        /// </summary>
        private void SumUp()
        {
            List<Magazyn> zaznaczone = Document.GetChecked();
            // Builds the Summary here because the summary grid reads Count and Brutto.
            FSummaryGrid.DataContext = new Summary { Count = zaznaczone.Count, Brutto = (double)Document.GetSummary(zaznaczone) };
        }

        private void DocumentChecked(object sender, RoutedEventArgs e)
        {
            // Changes only the listed rows; this works for Zapisy, search results or errors as
            // long as each is a List<Magazyn>.
            Document.Check((e.OriginalSource as CheckBox).IsChecked.Value, (List<Magazyn>)DocumentList.ItemsSource);
            SumUp();
        }

        private void Check(object sender, MouseButtonEventArgs e)
        {
            Magazyn mag = (sender as DataGridCell).DataContext as Magazyn;
            mag.IsChecked = !mag.IsChecked;
            SumUp();
        }

        private void DataGridRow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Space)
                return;
            // Each selected row is flipped on its own, so a mixed selection swaps states; ToList
            // takes a snapshot first.
            foreach (Magazyn mag in DocumentList.SelectedItems.Cast<Magazyn>().ToList())
                mag.IsChecked = !mag.IsChecked;
            SumUp();
        }
    }
}
