/*
 * Shows the invoices of one KSeF document in a grid for a buy or sell operation, with filtering,
 * ticking with running totals, a side preview and PDF export. The collection view built over
 * Document.Faktury is the shared state: search, the "Pokaż wszystkie" toggle, ticking, totals and
 * FTP actions all read or change that view, so they act on what the grid currently shows. The
 * summary grid's data context holds either whole-view totals (DocumentSummary true, Count zero) or
 * a running sum of the ticked invoices. Ticked invoices can be uploaded to the document-acceptance
 * FTP service, and acceptance statuses can be pulled back from it and matched to invoices by KSeF
 * number. The actions that use Reader, User, CurrentYear or the owner window depend on the long
 * constructor, because only it sets them.
 */
using FontAwesome.WPF;
using IntegratorKSeF.DataModels.AkceptujFakturyFtp;
using IntegratorKSeF.DataModels.AkceptujFakturyFtp.Models;
using IntegratorKSeF.DataModels.KSeF2._0;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.XMLDataModels;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.User;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using ImportJPK.Views.JPKFileViews;
using ImportJPK.Windows;
using MonitorLicencji.Models;
using mshtml;
using NReco.PdfGenerator;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Licence = MonitorLicencji.Models.Licence;

namespace IntegratorKSeF.Views
{
    /// <summary>
    /// Interaction logic for FakturyKSeFView2.xaml
    /// </summary>
    public partial class FakturyKSeFView2 : UserControl, IJPKFileView
    {
        /// <summary>
        /// Owner window for the manual contractor-matching dialog; only the long constructor sets
        /// it.
        /// </summary>
        Window owner;
        public KSeFFa2 Document { get; set; }
        public Operation Operation { get; set; }
        public XMLReader Reader { get; set; }
        public FKUser User { get; set; }
        public Year CurrentYear { get; set; }
        /// <summary>
        /// Default view over Document.Faktury that the grid is bound to. Its Filter and the grid's
        /// sorting decide which invoices every "current view" operation below sees.
        /// </summary>
        private ICollectionView _fakturyView;

        /// <summary>
        /// True while the summary shows totals of the whole view rather than of ticked invoices.
        /// Check sets it to false on the first tick and back to true when the last tick is removed.
        /// </summary>
        private bool DocumentSummary = true;
        /// <summary>
        /// Preview zoom factor, where 1 means 100%, changed in steps of 0.05.
        /// </summary>
        private double zoom = 1;

        /// <summary>
        /// Binds the grid to the default view of the invoice list and selects the first row. It
        /// then shows whole-view totals with Count set to zero, since nothing is ticked yet.
        /// </summary>
        public FakturyKSeFView2(KSeFFa2 document, Operation operation)
        {
            InitializeComponent();
            this.Document = document;
            this.Operation = operation;
            this.OperationTB.Text = operation.ToDescription();

            _fakturyView = CollectionViewSource.GetDefaultView(this.Document.Faktury);
            DGFaktury.ItemsSource = _fakturyView;
            DGFaktury.SelectedIndex = 0;
            SumUp();
        }

        /// <summary>
        /// Pulls acceptance statuses for every invoice in the current view from the path
        /// "&lt;nip&gt;/&lt;operation description without Polish diacritics&gt;". It writes them
        /// onto the matching invoices and shows progress in the loading overlay.
        /// </summary>
        public async Task UpdateStatuses(string nip)
        {
            LoadingView.Visibility = Visibility.Visible;
            LoadingViewText.Text = "Trwa łączenie z firmą " + nip + ", proszę czekać...";
            var docService = new DocumentService(Reader);
            LoadingViewText.Text = "Połączono z firmą " + nip;
            List<DocumentRecord> ftpResponse = new List<DocumentRecord>();
            string path = nip + "/" + Operation.ToDescription().RemovePolishDiacritics();
            LoadingViewText.Text = $"Trwa aktualizacja {_fakturyView.Cast<Faktura_KSeF>().Count()} statusów";
            ftpResponse = (await docService.GetAllStatusesAsync(path, _fakturyView.Cast<Faktura_KSeF>().ToList())).ToList();
            try
            {
                int succCount = 0;
                foreach (var resp in ftpResponse)
                {
                    // After this replacement, a remote record named x;y matches an invoice whose
                    // KSeFNr is x/y.
                    resp.FileName = resp.FileName.Replace(";", "/");
                }
                // Every invoice in the view is first reset to "nowy" with an empty description. An
                // invoice with no remote record therefore ends up as new rather than keeping an
                // earlier status.
                foreach (var fak in _fakturyView.Cast<Faktura_KSeF>())
                {
                    fak.AcceptStatus = "nowy";
                    fak.OpisMerytoryczny = "";
                }
                foreach (var record in ftpResponse)
                {
                    try
                    {
                        // The first invoice with an equal KSeF number wins. Records with no match
                        // are skipped, and a record that throws while being applied is ignored, so
                        // succCount counts only applied records.
                        var matchingInvoice = _fakturyView.Cast<Faktura_KSeF>().FirstOrDefault(f => f.KSeFNr == record.FileName);
                        if (matchingInvoice != null)
                        {
                            matchingInvoice.AcceptStatus = record.Metadata.StatusDokumentu;
                            matchingInvoice.OpisMerytoryczny = record.Metadata.OpisDokumentu ?? "";
                            matchingInvoice.MagType = record.Metadata.TypKsięgowy;
                            succCount++;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                LoadingViewText.Text = $"Poprawnie zaktualizowano {succCount} statusów";
                ProgressBar.IsIndeterminate = false;
                // Keeps the result message visible for two seconds before the finally block hides
                // the overlay and resets the progress bar for the next use.
                await Task.Delay(2000);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                LoadingView.Visibility = Visibility.Hidden;
                ProgressBar.IsIndeterminate = true;
            }
        }

        /// <summary>
        /// Runs the two-argument constructor first, then configures the view from the licence. It
        /// also keeps the reader, user, year and owner that the FTP, settings and contractor
        /// actions rely on.
        /// </summary>
        public FakturyKSeFView2(KSeFFa2 document, Licence licence, Operation operation, XMLReader reader, FKUser user, Year currentYear, Window main) : this(document, operation)
        {
            InitializeComponent();
            // For sales, or when the licence lacks the acceptance function, the note and status
            // columns and both FTP buttons are hidden.
            if (operation == Operation.Sell || !licence.FunAkceptuj)
            {
                this.notatkaCol.Visibility = Visibility.Hidden;
                this.statusCol.Visibility = Visibility.Hidden;
                this.ftpDownload.Visibility = Visibility.Hidden;
                this.ftpSync.Visibility = Visibility.Hidden;
            }
            FactureViewCheck.IsEnabled = licence.FunPrevDoc;
            this.Reader = reader;
            this.User = user;
            // The user is also set on a static property, so it applies beyond this instance.
            SymfoniaKontrahenciWindow.User = user;
            CurrentYear = currentYear;
            this.owner = main;
        }


        /// <summary>
        /// Unticks everything, which resets the totals, and then re-applies the current filter.
        /// </summary>
        public void RefreshFilter()
        {
            this.CheckAll(false);
            _fakturyView.Refresh();
        }

        /// <summary>
        /// When a sort is active, returns the invoices in the order the grid shows them, limited to
        /// the current view. With no sort it returns Document.Faktury as a whole, ignoring the
        /// filter.
        /// </summary>
        public List<Faktura_KSeF> GetSortedFactures()
        {
            List<Faktura_KSeF> list = new List<Faktura_KSeF>();
            if (DGFaktury.Items.SortDescriptions.Count > 0)
            {
                var items = DGFaktury.Items.Cast<Faktura_KSeF>();
                foreach (var item in items) list.Add(item);
                return list;
            }
            else return Document.Faktury;
        }

        /// <summary>
        /// With check true, returns the Count held by the summary, which is zero while whole-view
        /// totals are shown. Otherwise returns the number of all invoices in the document.
        /// </summary>
        public int GetCount(bool check)
        {
            if (check)
            {
                return (this.FSummaryGrid.DataContext as Summary).Count;
            }
            else return Document.Faktury.Count;
        }

        /// <summary>
        /// With check true, returns the gross total from the summary. Otherwise sums Brutto over
        /// every invoice in the document, ignoring both filter and ticks.
        /// </summary>
        public double GetBrutto(bool check)
        {
            if (check)
            {
                return (this.FSummaryGrid.DataContext as Summary).Brutto;
            }
            else
            {
                double sum = 0;
                foreach (var item in Document.Faktury)
                {
                    sum += item.Brutto;
                }
                return sum;
            }
        }

        private void SumUp()
        {
            this.SumUp(false);
        }
        /// <summary>
        /// Totals come from Document.GetSummary over the rows the grid shows. Count is zeroed
        /// unless checkAll is set, so Count stays the number of ticked invoices: zero for plain
        /// totals, all rows after ticking all.
        /// </summary>
        private void SumUp(bool checkAll)
        {
            Summary summary = this.Document.GetSummary(DGFaktury.Items.Cast<Faktura_KSeF>().ToList());
            if (!checkAll)
            {
                summary.Count = 0;
            }
            this.FSummaryGrid.DataContext = summary;
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // Walks up the visual tree from the expander to its DataGridRow and flips that row's
            // details; the first row found ends the walk.
            for (Visual v = sender as Visual; v != null; v = VisualTreeHelper.GetParent(v) as Visual)
                if (v is DataGridRow)
                {
                    var item = (DataGridRow)v;
                    item.DetailsVisibility = item.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    return;
                }
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // Makes the same flip as on expanding, so each expander change toggles the row details
            // once.
            for (Visual v = sender as Visual; v != null; v = VisualTreeHelper.GetParent(v) as Visual)
                if (v is DataGridRow)
                {
                    var item = (DataGridRow)v;
                    item.DetailsVisibility = item.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    return;
                }
        }

        /* ApplySettings K S E F------------------------------------------------- */
        public void ApplySettings(List<ApiExportSettings> settings, List<DocTypeSchema> docSchemas, DocDefinitions defs, List<Rejestr> rejestry, ExportWg exportWg, bool AddCountryToNIP)
        {
            // Forwards the settings to the document together with this view's Operation.
            this.Document.ApplySettings(settings, docSchemas, defs, rejestry, exportWg, AddCountryToNIP, Operation);
        }
        /* ApplySettings K S E F------------------------------------------------- */

        public void ApplySchema(FASchema schema)
        {
            this.Document.ApplySchema(schema);
        }

        public void ApplySchemas(List<FASchema> schemas)
        {
            this.Document.ApplySchemas(schemas);
        }

        public void ApplyDefDocSettings()
        {
            // Uses the definitions whose Year matches CurrentYear by ID, the user's registers, and
            // the type and FA schemas the reader gives for this operation. It needs the Reader,
            // User and CurrentYear set by the long constructor.
            this.Document.SetDocType(User.Data.Definicje.Find(d => d.Year.ID == CurrentYear.ID), User.Data.Rejestry, Reader.GetDocTypeSchemas(Operation), Reader.GetFASchemas(), Operation);
        }

        public void ApplyContractor(ImportJPK.DataModels.Dokumenty_JPK.Kontrahent kont, int position)
        {
            // Every invoice whose contractor equals kont gets the chosen position and is marked as
            // an existing contractor, so one match applies to all of that contractor's invoices.
            foreach (Faktura_KSeF child in Document.Faktury)
            {
                if (child.Kontrahent.Equals(kont))
                {
                    child.Kontrahent.Pozycja = position;
                    child.Kontrahent.IsNewKontrahent = ImportJPK.DataModels.Dokumenty_JPK.Kontrahent.IsNewKontrahentStatus.Istniejacy;
                }
            }

        }

        private void SearchClick(object obj, EventArgs ea)
        {
            string phrase = SearchPhraseTextBox.Text;
            // Replaces the current filter with a phrase match; while "Pokaż wszystkie" is unticked,
            // invoices already in FK stay hidden. The phrase is the one captured at the moment of
            // the click.
            bool showAll = ShowUniquesButton.IsChecked == true;
            this._fakturyView.Filter = item =>
            {
                Faktura faktura = item as Faktura;
                return faktura.Match(new SearchOptions { Phrase = phrase }) && (showAll || !((Faktura_FA)faktura).InFK);
            };
            _fakturyView.Refresh();
        }

        private void DocumentChecked(object sender, RoutedEventArgs e)
        {
            // Header checkbox: ticks or unticks all invoices in the current view and shows the
            // matching totals. Once ticked, the summary counts ticked invoices instead of the
            // whole view.
            bool value = (e.OriginalSource as CheckBox).IsChecked.Value;
            this.DocumentSummary = !value;
            Document.Check(value, _fakturyView.Cast<Faktura_KSeF>().ToList());
            this.SumUp(value);
        }

        private void CheckAll(bool value)
        {
            // Programmatic form of DocumentChecked, used before the filter changes and when the
            // filter is refreshed.
            this.DocumentSummary = !value;
            Document.Check(value, _fakturyView.Cast<Faktura_KSeF>().ToList());
            this.SumUp(value);
        }

        private void Check(object sender, RoutedEventArgs e)
        {
            // Toggles the clicked row's invoice and adjusts the summary by that one invoice
            // instead of recalculating. On the first tick, the whole-view summary is replaced by
            // an empty one so the sums start from zero. Example: with Count 2 and Netto 300,
            // unticking an invoice with Netto 100 gives Count 1 and Netto 200. Unticking the last
            // ticked invoice (Count 1) returns to whole-view totals through SumUp.
            if (DocumentSummary)
            {
                this.FSummaryGrid.DataContext = new Summary();
                this.DocumentSummary = false;
            }
            Faktura faktura = (sender as DataGridCell).DataContext as Faktura;
            Summary summary = this.FSummaryGrid.DataContext as Summary;
            faktura.IsChecked = !faktura.IsChecked;
            if (faktura.IsChecked)
            {
                this.FSummaryGrid.DataContext = new Summary
                {
                    Count = summary.Count + 1,
                    Netto = summary.Netto + faktura.Netto,
                    Vat = summary.Vat + faktura.VatPLN,
                    Brutto = summary.Brutto + faktura.Netto + faktura.Vat
                };
            }
            else if (summary.Count > 1)
            {
                this.FSummaryGrid.DataContext = new Summary
                {
                    Count = summary.Count - 1,
                    Netto = summary.Netto - faktura.Netto,
                    Brutto = summary.Brutto - faktura.Netto - faktura.Vat,
                    Vat = summary.Vat - faktura.VatPLN,
                };
            }
            else
            {
                this.SumUp();
                this.DocumentSummary = true;
            }
        }

        private void Check(Faktura faktura)
        {
            // Applies the same toggle and running totals as the cell handler, but to an invoice
            // passed in directly, as the Space key does.
            if (DocumentSummary)
            {
                this.FSummaryGrid.DataContext = new Summary();
                this.DocumentSummary = false;
            }
            Summary summary = this.FSummaryGrid.DataContext as Summary;
            faktura.IsChecked = !faktura.IsChecked;
            if (faktura.IsChecked)
            {
                this.FSummaryGrid.DataContext = new Summary
                {
                    Count = summary.Count + 1,
                    Netto = summary.Netto + faktura.Netto,
                    Vat = summary.Vat + faktura.VatPLN,
                    Brutto = summary.Brutto + faktura.Netto + faktura.Vat
                };
            }
            else if (summary.Count > 1)
            {
                this.FSummaryGrid.DataContext = new Summary
                {
                    Count = summary.Count - 1,
                    Netto = summary.Netto - faktura.Netto,
                    Brutto = summary.Brutto - faktura.Netto - faktura.Vat,
                    Vat = summary.Vat - faktura.VatPLN,
                };
            }
            else
            {
                this.SumUp();
                this.DocumentSummary = true;
            }
        }

        private void DataGridRow_KeyDown(object sender, KeyEventArgs e)
        {
            // Space toggles each selected invoice separately, so a mixed selection has each tick
            // flipped rather than all set the same.
            List<Faktura_FA> items = (sender as DataGrid).SelectedItems.Cast<Faktura_FA>().ToList();
            foreach (Faktura_FA item in items)
            {
                if (e.Key == Key.Space)
                {
                    Check(item);
                }
            }
        }

        public void ToolTipsInit(List<FieldDef> fields)
        {
            throw new NotImplementedException("Funkcjonalność podpowiedzi definicji pól dla wybranej kolumny wczytanego dokumentu JPK nie została jeszcze zaimplementowana.");
        }

        public void UzgodnijRecznie(object o, EventArgs ea)
        {
            // Opens the contractor-matching dialog for the clicked invoice's contractor. A result
            // of zero means no choice and changes nothing; any other value is applied to all
            // invoices with that contractor.
            Uzgadniator uzg = new Uzgadniator(owner, User.NIP);
            ImportJPK.DataModels.Dokumenty_JPK.Kontrahent kont = ((o as FrameworkElement).DataContext as Faktura_FA).Kontrahent;
            int value = uzg.Uzgodnij(kont);
            if (value != 0)
            {
                ApplyContractor(kont, value);
            }
        }

        /// <summary>
        /// Lp. of the positions grid is the row number, kept in the row header.
        /// </summary>
        private void Pozycje_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void DGFaktury_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            // For purchases only, when a row's details open inside a StackPanel, the last DataGrid
            // in the panel is adjusted. Columns 8 and 9 are hidden and 10 and 11 shown, counted by
            // position in its column list.
            if (Operation == Operation.Buy)
            {
                DataGrid childDataGrid = null;
                if (e.Row.DetailsVisibility == Visibility.Visible)
                {
                    if (e.DetailsElement is StackPanel)
                    {
                        StackPanel panel = e.DetailsElement as StackPanel;
                        foreach (var item in panel.Children)
                            if (item is DataGrid)
                                childDataGrid = item as DataGrid;
                        childDataGrid.Columns[8].Visibility = Visibility.Hidden;
                        childDataGrid.Columns[9].Visibility = Visibility.Hidden;
                        childDataGrid.Columns[10].Visibility = Visibility.Visible;
                        childDataGrid.Columns[11].Visibility = Visibility.Visible;
                    }
                }
            }
        }

        private void ShowErrorWindow(object sender, RoutedEventArgs e)
        {
            // Opens the export details window for a single invoice, and only when it has errors.
            // The one-invoice result marks its status in one counter; any status other than
            // Success or Failed is counted as a duplicate.
            Faktura_FA faktura = (sender as FrameworkElement).DataContext as Faktura_FA;
            if (faktura.SymfoniaErrorsCount > 0)
            {
                ExportResult result = new ExportResult();
                result.Faktury = new List<Faktura_FA> { faktura };

                if (faktura.ExportStatus == FakturaStatus.Success)
                    result.Succeeded = 1;
                else if (faktura.ExportStatus == FakturaStatus.Failed)
                    result.Failed = 1;
                else
                    result.Duplicates = 1;

                JPKFAExportDetailsWindow exportWindow = new JPKFAExportDetailsWindow(result, false);
                exportWindow.Show();
            }
        }

        private void ExportFactureToPdf(object sender, RoutedEventArgs e)
        {
            try
            {
                // Asks for a target file, named after the selected invoice's KSeF number by
                // default. The preview XML in XMLReader.PreviewPath is then turned into HTML with
                // the XSL beside it and written as PDF.
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog
                {
                    FileName = (DGFaktury.SelectedItem as Faktura_KSeF).KSeFNr,
                    Filter = "Pliki PDF (*.pdf)|*.pdf|Wszystkie pliki (*.*)|*.*",
                    InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                };
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var converter = new HtmlToPdfConverter();
                    // Generator errors show their own message and return, so the success message
                    // appears only when the PDF was written. Other errors, such as a null
                    // selection when reading KSeFNr, reach the outer handler.
                    try
                    {
                        var viewGenerator = new KSeFViewGenerator();
                        string xmlFile = Path.Combine(XMLReader.PreviewPath, KSeFViewGenerator.XmlFileName);
                        string xslFile = Path.Combine(XMLReader.PreviewPath, KSeFViewGenerator.XslFileName);
                        converter.GeneratePdf(viewGenerator.TransformXmlToHtml(xmlFile, xslFile), null,
                            sfd.FileName);
                    }
                    catch (Exception)
                    {
                        MessageWindow.Show("Bład generatora pdf");
                        return;
                    }

                    MessageWindow.Show("Udało się poprawnie zapisać plik pdf");
                }
            }
            catch (Exception ex)
            {
                MessageWindow.Show("Wystąpił błąd podczas zapisywania pliku pdf: " + ex.Message + "\nUruchom program po raz kolejny i spróbuj ponownie");
            }
        }

        private void GenerateFactureHtml(object o, EventArgs ea)
        {

            // When the preview box is ticked and a Faktura_FA is selected, creates the
            // HtmlFileCreator for it and hides columns 3 to 13 to make room. It gives the preview
            // panel half the control's width and loads the preview XML file into the browser.
            var faktura = DGFaktury.SelectedItem as Faktura_FA;
            if (this.FactureViewCheck.IsChecked.Value == true && faktura != null)
            {
                KSeF.Models.HtmlFileCreator creator = new KSeF.Models.HtmlFileCreator(faktura);
                for (int i = 3; i < 16; i++)
                {
                    if (i != 14 && i != 15) this.DGFaktury.Columns[i].Visibility = Visibility.Hidden;
                }
                this.FactureViewPanel.Width = this.ActualWidth / 2;
                string filepath = Path.Combine(XMLReader.PreviewPath, KSeFViewGenerator.XmlFileName);
                Uri path = new Uri($"file:///{filepath}");
                FacturePreviewWeb.Navigate(path);
            }
        }

        private void ZoomIn(object o, EventArgs ea)
        {
            // Raises zoom by 5 points and sets the page body's CSS zoom through script. The
            // invariant culture keeps a '.' decimal point in the script, so 1.05 gives "105%".
            zoom += 0.05;
            (FacturePreviewWeb.Document as IHTMLDocument2).parentWindow.execScript(String.Format(System.Globalization.CultureInfo.InvariantCulture, "window.document.body.style.zoom='{0}%';", zoom * 100),
                "JScript");
            ZoomValue.Text = (zoom * 100).ToString() + "%";
        }
        private void ZoomOut(object o, EventArgs ea)
        {
            // Works like ZoomIn but lowers the zoom by 5 points.
            zoom -= 0.05;
            (FacturePreviewWeb.Document as IHTMLDocument2).parentWindow.execScript(String.Format(System.Globalization.CultureInfo.InvariantCulture, "window.document.body.style.zoom='{0}%';", zoom * 100),
                "JScript");
            ZoomValue.Text = (zoom * 100).ToString() + "%";
        }
        private void UpdateZoom(object o, EventArgs ea)
        {
            // Refreshes the label from the stored zoom without changing the page.
            ZoomValue.Text = (zoom * 100).ToString() + "%";
        }

        private void WebHide(object o, EventArgs ea)
        {
            // Closes the preview by showing columns 2 to 15 again and collapsing the panel to zero
            // width.
            for (int i = 2; i < 16; i++)
            {
                this.DGFaktury.Columns[i].Visibility = Visibility.Visible;
            }
            this.FactureViewPanel.Width = 0;
        }

        private async void FtpSyncInvoices(object sender, MouseButtonEventArgs e)
        {
            // Uploads the ticked invoices of the current view, one at a time, to
            // "<FtpNip>/<operation description without diacritics>" and reports how many went
            // through.
            var akcSett = Reader.GetAkceptujfakturySettings();
            if (!akcSett.ConnectionIsPossible()) { MessageWindow.Show("Dane nie zostały ustawione. Sprawdź czy twoja firma jest zarejestrowana na akceptujfaktury.pl lub skontaktuj się z serwisem wsparcie.example"); return; }

            int counts = 0;
            LoadingView.Visibility = Visibility.Visible;
            LoadingViewText.Text = "Trwa łączenie z firmą " + akcSett.FtpNip + ", proszę czekać...";
            var documentService = new DocumentService(Reader);
            LoadingViewText.Text = "Połączono z firmą " + akcSett.FtpNip;
            var result = new DocumentRecord();
            // This is a lazy query, so each Count() below re-reads the view and the ticks.
            IEnumerable<Faktura_KSeF> faktury = _fakturyView.Cast<Faktura_KSeF>().Where(a => a.IsChecked == true);
            string path = akcSett.FtpNip + "/" + Operation.ToDescription().RemovePolishDiacritics();
            LoadingViewText.Text = $"Trwa wysyłanie {faktury.Count()} dokumentów";
            try
            {
                // Returning here still runs the finally block, so the overlay then reports 0 of 0
                // sent for two seconds.
                if (faktury.Count() == 0)
                {
                    MessageWindow.Show("Nie zaznaczono żadnych dokumentów, proszę wybrać faktury do wysyłki.");
                    return;
                }
                // The first exception ends the loop. Its message is shown, and the finally block
                // reports the number sent before it.
                foreach (var ksef in faktury)
                {
                    try
                    {
                        if (await SendDocument(ksef.Xml, ksef.KSeFNr, path, documentService)) counts++;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageWindow.Show("Wystąpil błąd " + ex.Message + ".\nSprawdź czy twoja firma jest zarejestrowana na akceptujfaktury.pl lub skontaktuj się z serwisem wsparcie.example");
            }
            finally
            {
                LoadingViewText.Text = $"Poprawnie udało sie wysłać {counts} z {faktury.Count()} dokumentów";
                ProgressBar.IsIndeterminate = false;
                await Task.Delay(2000);
                LoadingView.Visibility = Visibility.Hidden;
                ProgressBar.IsIndeterminate = true;
            }
        }

        private async Task<bool> SendDocument(string xml, string name, string path, DocumentService documentService)
        {
            // Wraps the XML in a record, with the KSeF number as file name, and starts the upload
            // on a task-pool task. True means no exception reached this method; any exception goes
            // to the caller.
            try
            {
                DocumentRecord result = new DocumentRecord();
                result.XmlContent = xml;
                result.FileName = name;
                await Task.Factory.StartNew(() => documentService.UploadDocumentAsync(path, result));
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private async Task FTPSync()
        {
            // Checks the FTP settings, then refreshes statuses using the configured NIP. Any error
            // is shown in a window and the overlay is hidden.
            var akcSettings = Reader.GetAkceptujfakturySettings();
            if (!akcSettings.ConnectionIsPossible()) { MessageWindow.Show("Dane nie zostały ustawione. Sprawdź czy twoja firma jest zarejestrowana na akceptujfaktury.pl lub skontaktuj się z serwisem wsparcie.example"); return; }
            try
            {
                await UpdateStatuses(akcSettings.FtpNip);
            }
            catch (Exception ex)
            {
                MessageWindow.Show("Błąd", "Błąd: " + ex.Message, MessageBoxButton.OK, ImportJPK.Windows.MessageBoxImage.Error);
                LoadingView.Visibility = Visibility.Hidden;
            }
        }

        private async void FtpSyncStats(object sender, MouseButtonEventArgs e)
        {

            await FTPSync();
        }

        public async Task InitSyncQuestion()
        {
            // After a download from KSeF, asks whether to fetch statuses, and syncs only on Yes.
            var result = MessageWindow.Show("Informacja", "Dokumenty zostały pobrane z Krajowego Systemu eFaktur\nCzy pobrać aktualne statusy dokumentów z serwisu AkceptujFaktury.pl ?", MessageBoxButton.YesNo, ImportJPK.Windows.MessageBoxImage.Information);
            if (result == MessageBoxResult.Yes) await FTPSync();

        }

        public JPKDocument GetDocument()
        {
            return Document;
        }

        public void ShowErrors()
        {
            throw new NotImplementedException();
        }

        public void ApplySettings(RateSettings settings, ExportWg export)
        {
            // Passes the rate settings to the document.
            this.Document.ApplyRateSettings(settings);
        }

        /* Przywracanie okna z podsumowaniem po wczytaniu kontrolki */
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Raises SelectionChanged on the parent TabControl with this tab as the only added
            // item, so handlers there react as if the tab had just been selected. Nothing happens
            // unless the control sits directly in a TabItem inside a TabControl.
            TabItem tabItem = this.Parent as TabItem;
            if (tabItem != null)
            {
                TabControl parent = tabItem.Parent as TabControl;
                if (parent != null)
                {
                    SelectionChangedEventArgs arg = new SelectionChangedEventArgs(Selector.SelectionChangedEvent, new List<object>(), new List<object> { tabItem });
                    parent.RaiseEvent(arg);
                }
            }
        }

        /// <summary>
        /// Ticked: shows every invoice by removing the filter. Ticks are cleared first, then the
        /// totals are taken again so they match the new view.
        /// </summary>
        private void ShowUniquesButton_Checked(object sender, RoutedEventArgs e)
        {
            this.CheckAll(false);
            this._fakturyView.Filter = null;
            this._fakturyView.Refresh();
            this.SumUp(false);
        }

        public void ShowUniquesButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unticked: clears the ticks, keeps only Faktura_KSeF invoices not yet in FK, then
            // retakes the totals for the new view.
            this.CheckAll(false);
            this._fakturyView.Filter = obj =>
            {
                var faktura = obj as Faktura_KSeF;
                return faktura != null && faktura.InFK == false;
            };
            _fakturyView.Refresh();
            this.SumUp(false);
        }

        private void SearchPhraseTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the search and is marked handled so it goes no further.
            if (e.Key == Key.Return)
            {
                SearchClick(sender, e);
                e.Handled = true;
            }
        }
    }
}
