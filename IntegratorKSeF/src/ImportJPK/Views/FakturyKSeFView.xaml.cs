/*
 * Shows a list of KSeF invoices in a grid, keeps a running net/gross/VAT summary of the checked
 * rows, and can preview the selected invoice as HTML, export that HTML to PDF and zoom it. The
 * constructor wraps the invoices in a KSeFFa document and fills its header from the first
 * invoice's XML, so the list must not be empty. Schema, settings and contractor changes go to that
 * shared document, while search and sorting change only the grid's view. The HTML preview must be
 * generated before PDF export or zoom, since both work on the file or page it produces.
 */
using ImportJPK.DataModels;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using ImportJPK.Views.Helpers;
using ImportJPK.Windows;
using KSeF.Models;
using NReco.PdfGenerator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ImportJPK.Views
{
    /// <summary>
    /// Interaction logic for FakturyKSeFView.xaml
    /// </summary>
    public partial class FakturyKSeFView : UserControl
    {
        /// <summary>
        /// Holds every invoice passed in; search results and the grid's ItemsSource are drawn from
        /// its Faktury list.
        /// </summary>
        public KSeFFa Document { get; set; }
        /// <summary>
        /// Preview zoom factor, where 1 means 100%; the zoom buttons change it in steps of 0.05.
        /// </summary>
        private double zoom = 1;

        private Window owner;
        private string nip;
        public Operation operation;

        /// <summary>
        /// Only factures[0].Xml is parsed, so an empty list fails on that index and a malformed
        /// first XML fails in LoadXml.
        /// </summary>
        public FakturyKSeFView(List<Faktura> factures, Window owner, string nip, MonitorLicencji.Models.Licence licence, Operation operation)
        {
            InitializeComponent();
            Document = new KSeFFa(factures);
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            xml.LoadXml(factures[0].Xml);
            // The attributes are read from the first child of the root's first child; if either
            // attribute is missing, the indexer returns null and .Value throws.
            System.Xml.XmlNode xmlNode = xml.DocumentElement.FirstChild.FirstChild;
            Document.Header.SystemCode = xmlNode.Attributes["kodSystemowy"].Value;
            Document.Header.SchemaVersion = xmlNode.Attributes["wersjaSchemy"].Value;
            Document.Header.Path = "Krajowy System e-Faktur";
            // The preview checkbox stays disabled unless the licence allows document preview, so
            // GenerateFactureHtml then never gets past its check.
            FactureViewCheck.IsEnabled = licence.FunPrevDoc;
            this.owner = owner;
            this.nip = nip;

            FactureList.ItemsSource = factures;
            this.operation = operation;
        }

        private void DocumentChecked(object sender, RoutedEventArgs e)
        {
            // Sets every row in the current ItemsSource to the header checkbox state, so after a
            // search only the filtered rows are affected.
            bool check = (e.OriginalSource as CheckBox).IsChecked.Value;
            var items = FactureList.ItemsSource as List<Faktura>;
            // A new Summary is built from scratch, so unchecking all rows leaves an empty summary
            // rather than subtracting from the old one.
            Summary sum = new Summary();
            foreach (Faktura item in items)
            {
                item.IsChecked = check;
                if (item.IsChecked)
                    sum.Add(item.Netto, item.Fa.P_15, item.Vat);
            }
            // DataContext is cleared first because setting it to an equal value raises no change,
            // which would leave the bindings showing stale totals.
            FSummaryGrid.DataContext = null;
            FSummaryGrid.DataContext = sum;

        }

        private void GenerateFactureHtml(object o, EventArgs ea)
        {

            Faktura item = (FactureList.SelectedItem as Faktura);

            // Does nothing unless the preview checkbox is ticked and a row is selected.
            if (FactureViewCheck.IsChecked.Value && item != null)
            {
                // The creator is built for the selected invoice, and the preview then loads
                // HtmlFileCreator.defaultSavePath; ExportFactureToPdf reads that same file.
                HtmlFileCreator creator = new HtmlFileCreator(item);
                // Columns 7–13 of the main grid are hidden by index: "Pozycja kontrahenta" through
                // "Dekretacja" in the XAML order. Inserting or reordering columns shifts which
                // ones the preview hides, so WebHide must keep the same indices.
                this.FactureList.Columns[13].Visibility = Visibility.Hidden;
                this.FactureList.Columns[12].Visibility = Visibility.Hidden;
                this.FactureList.Columns[11].Visibility = Visibility.Hidden;
                this.FactureList.Columns[10].Visibility = Visibility.Hidden;
                this.FactureList.Columns[9].Visibility = Visibility.Hidden;
                this.FactureList.Columns[8].Visibility = Visibility.Hidden;
                this.FactureList.Columns[7].Visibility = Visibility.Hidden;
                // The preview panel takes half the control's current width; WebHide sets it back
                // to 0.
                FactureViewPanel.Width = ActualWidth / 2;
                var uri = new Uri($"file:///{HtmlFileCreator.defaultSavePath}");
                this.FacturePreviewWeb.Navigate(uri);
            }


        }
        private void WebHide(object o, EventArgs ea)
        {
            // Restores the same seven columns that GenerateFactureHtml hid.
            this.FactureList.Columns[13].Visibility = Visibility.Visible;
            this.FactureList.Columns[12].Visibility = Visibility.Visible;
            this.FactureList.Columns[11].Visibility = Visibility.Visible;
            this.FactureList.Columns[10].Visibility = Visibility.Visible;
            this.FactureList.Columns[9].Visibility = Visibility.Visible;
            this.FactureList.Columns[8].Visibility = Visibility.Visible;
            this.FactureList.Columns[7].Visibility = Visibility.Visible;
            FactureViewPanel.Width = 0;
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {

            // Walks up the visual tree from the expander to its DataGridRow and flips that row's
            // details visibility, stopping at the first row found.
            Visual visual = sender as Visual;
            while (visual != null)
            {
                if (visual is DataGridRow)
                {
                    DataGridRow dgr = (DataGridRow)visual;
                    dgr.DetailsVisibility = dgr.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }

                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }

        }
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {

            // Uses the same toggle as Expander_Expanded, so each expand or collapse flips the row
            // details once.
            Visual visual = sender as Visual;
            while (visual != null)
            {
                if (visual is DataGridRow)
                {
                    DataGridRow dgr = (DataGridRow)visual;
                    dgr.DetailsVisibility = dgr.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }

                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }

        }

        #region Search

        private void SearchClick(object obj, EventArgs ea)
        {
            string phrase = SearchPhraseTextBox.Text;
            // Filters the full Document.Faktury list, not the current view, and swaps the grid's
            // ItemsSource for the result.
            this.FactureList.ItemsSource = Document.Faktury.FilterByPhrase(phrase);
        }

        #endregion

        #region Click keys on dataGrid
        private void DataGridRow_KeyDown(object sender, KeyEventArgs e)
        {
            // With several rows selected, one Space press toggles each of them in turn, and every
            // toggle updates the summary.
            List<Faktura> selectedRows = (sender as DataGrid).SelectedItems.Cast<Faktura>().ToList();
            foreach (Faktura row in selectedRows)//Each faktury in selecteds rows multiselected
            {
                if (e.Key == Key.Space)
                {
                    Check(row);
                }
            }
        }
        #endregion

        #region Mapper

        public void ApplySchema(FASchema schema)
        {
            Document.ApplySchema(schema);
        }
        public void ApplySchemas(List<FASchema> schemas)
        {
            Document.ApplySchemas(schemas);
        }
        public void ApplySettings(List<ApiExportSettings> settings, List<DocTypeSchema> docSchemas, DocDefinitions defs, List<Rejestr> rejestry, ExportWg exportWg, bool AddCountryToNIP)
        {
            // Passes along the view's operation as well, which the caller does not supply.
            Document.ApplySettings(settings, docSchemas, defs, rejestry, exportWg, AddCountryToNIP, operation);
        }
        public void ApplyContractor(Kontrahent kont, int position)
        {
            // Every invoice whose contractor equals kont gets the new position and the Istniejacy
            // status, so one manual match updates all of that contractor's invoices.
            foreach (Faktura faktura in Document.Faktury)
            {
                if (faktura.Kontrahent.Equals(kont))
                {
                    faktura.Kontrahent.Pozycja = position;
                    faktura.Kontrahent.IsNewKontrahent = Kontrahent.IsNewKontrahentStatus.Istniejacy;
                }
            }
        }

        #endregion

        #region Row multiple checking
        private void Check(object obj, EventArgs ea)
        {

            // The sender must be a DataGridCell whose DataContext is a Faktura; any other sender
            // yields null and the next lines throw.
            Faktura fa = (obj as DataGridCell).DataContext as Faktura;

            // Reuses the current summary so that one toggle adjusts the totals; for example, net
            // 100 plus a newly checked invoice with net 50 gives 150.
            Summary sum = (this.FSummaryGrid.DataContext as Summary) ?? new Summary();

            fa.IsChecked = !fa.IsChecked;
            // Gross comes from Fa.P_15; note that Summary.Add and Dec take net, gross, vat in that
            // order.
            double gross = fa.Fa.P_15;
            double vat = fa.Vat;
            double net = fa.Netto;
            if (fa.IsChecked)
                sum.Add(net, gross, vat);
            else
                sum.Dec(net, gross, vat);

            FSummaryGrid.DataContext = null;
            FSummaryGrid.DataContext = sum;
        }

        private void Check(Faktura faktura)
        {

            // Same toggle as the cell handler, but it takes the invoice directly, for keyboard
            // use.
            Summary sum = (this.FSummaryGrid.DataContext as Summary) ?? new Summary();

            faktura.IsChecked = !faktura.IsChecked;
            double gross = faktura.Fa.P_15;
            double vat = faktura.Vat;
            double net = faktura.Netto;
            if (faktura.IsChecked)
                sum.Add(net, gross, vat);
            else
                sum.Dec(net, gross, vat);

            FSummaryGrid.DataContext = null;
            FSummaryGrid.DataContext = sum;
        }

        #endregion


        public List<Faktura> GetSortedFactures()
        {
            List<Faktura> sortedFactures = new List<Faktura>();
            // When the user has sorted a column, the grid's view order is returned; this also
            // reflects any search filter in effect.
            if (FactureList.Items.SortDescriptions.Count > 0)
            {
                foreach (var item in FactureList.Items.Cast<Faktura>())
                    sortedFactures.Add(item);
                return sortedFactures;
            }
            else
                return Document.Faktury;
        }

        private void ExportFactureToPdf(object o, EventArgs ea)
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                FileName = (FactureList.SelectedItem as Faktura).NrKsef,
                Filter = "Pliki PDF (*.pdf)|*.pdf|Wszystkie pliki (*.*)|*.*",
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
            };

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var htmlToPdf = new HtmlToPdfConverter();
                try
                {
                    // Converts the HTML file last written for the preview, not the currently
                    // selected row, so it matches the selection only if the preview was generated
                    // for it.
                    htmlToPdf.GeneratePdfFromFile(HtmlFileCreator.defaultSavePath, null, saveFileDialog.FileName);
                }
                catch (Exception)
                {
                    // Any converter exception shows an error and returns before the success
                    // message.
                    MessageBox.Show("Bład generatora pdf");
                    return;
                }
                MessageBox.Show("Udało się poprawnie zapisać plik pdf");
            }
        }

        private void ZoomIn(object o, EventArgs ea)
        {
            // For example, starting from 1, one click gives 1.05, and 105% is written into the
            // page's body style.
            zoom += 0.05;
            (FacturePreviewWeb.Document as mshtml.IHTMLDocument2).parentWindow.execScript($"window.document.body.style.zoom='{(zoom * 100).ToString(System.Globalization.CultureInfo.InvariantCulture)}%';", "JScript");

            // The label is formatted with the current culture, unlike the script string.
            ZoomValue.Text = (zoom * 100).ToString() + "%";
        }

        private void ZoomOut(object o, EventArgs ea)
        {
            zoom -= 0.05;
            (FacturePreviewWeb.Document as mshtml.IHTMLDocument2).parentWindow.execScript($"window.document.body.style.zoom='{(zoom * 100).ToString(System.Globalization.CultureInfo.InvariantCulture)}%';", "JScript");
            ZoomValue.Text = (zoom * 100).ToString() + "%";
        }

        private void UpdateZoom(object o, EventArgs ea)
        {
            ZoomValue.Text = (zoom * 100).ToString() + "%";
        }

        #region uzgadniator

        public void UzgodnijRecznie(object o, RoutedEventArgs ea)
        {

            Uzgadniator uzgadniator = new Uzgadniator(owner, nip);
            Kontrahent contractor = ((Faktura)((FrameworkElement)o).DataContext).Kontrahent;
            // The dialog returns the chosen position, and 0 means nothing was matched, so no
            // invoice is changed.
            int position = uzgadniator.Uzgodnij(contractor);
            if (position != 0)
            {
                ApplyContractor(contractor, position);
            }
        }

        #endregion

        #region error window
        private void ShowErrorWindow(object sender, RoutedEventArgs e)
        {
            var item = (Faktura)((FrameworkElement)sender).DataContext;
            if (item.SymfoniaErrorsCount > 0)
            {
                ExportResult er = new ExportResult();
                // Wraps the single invoice in an ExportResult so the existing export-details
                // window can display its Symfonia errors.
                er.Faktury = new List<Faktura_FA>
                {
                    {new Faktura_FA(null, "PL", null, 0, Operation.Buy, null, null, null, null, null)
                        {
                            SymfoniaExportErrorMessages = item.SymfoniaExportErrorMessages,
                            Kod = item.Fa.P_2,
                            Kontrahent =item.Kontrahent,
                            ExportStatus = item.ExportStatus
                        }
                    }
                };

                // Success and Failed set their own counter, and any other status is counted as a
                // duplicate.
                if (item.ExportStatus == FakturaStatus.Success)
                    er.Succeeded = 1;
                else if (item.ExportStatus == FakturaStatus.Failed)
                    er.Failed = 1;
                else
                    er.Duplicates = 1;
                JPKFAExportDetailsWindow detailsWindow = new JPKFAExportDetailsWindow(er, false);
                detailsWindow.Show();
            }
        }

        #endregion

        private void FactureList_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            // Only purchase views adjust the details grid, and only while the row's details are
            // being shown.
            if (operation == Operation.Buy)
            {
                DataGrid Settlement = null;
                if (e.Row.DetailsVisibility == Visibility.Visible)
                {
                    if (e.DetailsElement is StackPanel)
                    {
                        StackPanel stackPanel = e.DetailsElement as StackPanel;
                        // If the panel holds several DataGrids, the last one is used; if it holds
                        // none, Settlement stays null and the column access throws.
                        foreach (var child in stackPanel.Children)
                            if (child is DataGrid)
                                Settlement = child as DataGrid;

                        // Hides columns 8–9 and shows 10–11 of the details grid, so changing the
                        // order of that grid's columns changes which ones are affected.
                        Settlement.Columns[8].Visibility = Visibility.Collapsed;
                        Settlement.Columns[9].Visibility = Visibility.Collapsed;
                        Settlement.Columns[10].Visibility = Visibility.Visible;
                        Settlement.Columns[11].Visibility = Visibility.Visible;
                    }
                }
            }
        }
    }
}
