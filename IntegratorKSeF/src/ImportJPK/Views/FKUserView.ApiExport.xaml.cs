/*
 * Sends the invoices of the document open in the selected tab to the buffer, from either a KSeF
 * 2.0 file or a fakturownia.pl file. Each flow first checks the licence and stops there if it has
 * expired or is inactive. Otherwise it adds up the count and gross total, asks for confirmation
 * with the saved year's definitions and the registers, then builds a JPKExporter. It can
 * optionally run a duplicate search on a worker thread, then awaits the export and reports the
 * result. The shared Cancel flag is read once the export returns and is reset at the end of the
 * confirmed path.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Fakturownia;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.User;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.Tools;
using ImportJPK.Windows;
using Licence = MonitorLicencji.Models.Licence;
using MonitorLicencji.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ImportJPK.Views
{
    /// <summary>
    /// Logika interakcji dla klasy FKUserView.xaml
    /// </summary>
    public partial class FKUserView : UserControl
    {
        /// <summary>
        /// Exports the FakturyKSeFView2 document from the selected tab, and only when the licence
        /// is valid and the user answers Yes.
        /// </summary>
        private async void KSeFExport()
        {
            // Ceiling keeps the last partial day valid: 0.2 days left gives 1 and passes, while an
            // end 0.5 days in the past gives Ceiling(-0.5) = 0 and fails.
            var licenceDays = (int)Math.Ceiling((Licence.DataLicEnd - DateTime.Now).TotalDays);
            if(licenceDays <= 0 || !Licence.Aktywny)
            {
                // The dialog is modal, so the code below reads the licence only after the user
                // closes it.
                RegisterNewlicence licenceWindow = new RegisterNewlicence(Licence, 2);
                licenceWindow.ShowDialog();
                Licence lic = licenceWindow.EditLicenceGrid.DataContext as Licence;
                // If the dialog's DataContext equals the current licence, nothing changed and the
                // method ends with nothing exported.
                if (lic.Equal(Licence))
                    return;
                // A changed licence is stored and shown, but the method still returns, so the user
                // has to start the export again.
                this.Licence = lic;
                UpdateLicenceUI(Licence.DataLicEnd, Licence.FunLimitDok, Licence.Aktywny);
                return;
            }

            // The selected tab must hold a FakturyKSeFView2; its Document supplies the invoices.
            IntegratorKSeF.Views.FakturyKSeFView2 fileView = XMLFileTC.SelectedContent as IntegratorKSeF.Views.FakturyKSeFView2;
            KSeFFa2 doc = fileView.Document;

            double brutto = 0.0;
            int cnt;

            // CheckedOnly picks the ticked invoices or all of them. For example, invoices of 100,
            // 200 and 50 with the first and last ticked give cnt 2 and brutto 150.
            if (GetExportSettings().CheckedOnly)
            {
                var faktury = doc.GetChecked();
                cnt = faktury.Count();
                foreach (var faktura in faktury)
                {
                    brutto += faktura.Brutto;
                }
            }
            else
            {
                var faktury = doc.Faktury;
                cnt = faktury.Count();
                foreach (var faktura in faktury)
                {
                    brutto += faktura.Brutto;
                }
            }

            string info = $"\nImportowanie plików z serwisu KSeF 2.0 \n\nŁącznie: {cnt} dokumentów przeznaczonych do wysyłki.";
            // The saved YearID names a year of the company: the log-in saves the newest year
            // when none is saved, so the definitions of that year are found.
            var result = WysylanieDokumentowDoBuforaWindow.Show("KSeF 2.0", cnt.ToString(), brutto, User.Data.Definicje.Find(d => d.Year.ID == GetExportSettings().YearID).Definitions, User.Data.Rejestry, false);

            // Only Yes goes on; any other answer ends the method without sending. The Definition
            // and Rejestr chosen in the window are passed to the export.
            if (result.Result == MessageBoxResult.Yes)
            {
                // The duplicate checkbox value is given to the exporter and also decides whether
                // the search below runs.
                JPKExporter exporter = new JPKExporter(User.GetDBSYM(), doc, GetExportSettings(), User.Company.ITG, Reader.GetKontrahentBezNipSettings(), DuplicatCheckedCheckBox.IsChecked.Value);

                // The duplicate search runs on a worker thread while the grid shows indeterminate
                // progress. Because exporter is passed by ref, whatever GetDuplicates assigns to
                // it is the exporter used afterwards.
                if (DuplicatCheckedCheckBox.IsChecked.Value)
                {
                    NameOfOperation.Content = "Szukam duplikatów";
                    LoadingInfoGrid.Visibility = Visibility.Visible;
                    // A NaN Height lets WPF size the grid to its content, and setting it back to 0
                    // collapses it again.
                    LoadingInfoGrid.Height = double.NaN;
                    ImportProgressBar.IsIndeterminate = true;

                    ChangeExportButton(true);
                    await Task.Factory.StartNew(() => GetDuplicates(ref exporter));

                    LoadingInfoGrid.Visibility = Visibility.Hidden;
                    LoadingInfoGrid.Height = 0;
                    ImportProgressBar.IsIndeterminate = false;
                    ChangeExportButton(false);
                }

                // DK is cleared before sending, whether or not the duplicate search ran.
                exporter.DK.clear();

                ChangeExportButton(true);
                NameOfOperation.Content = "Wysyłanie dokumentów";
                (int, int, int, IEnumerable<Faktura_FA>) exportResult = await ExportKSeFDocument(doc, result.Definition, result.Rejestr, exporter);

                // The tuple items map in this order: Item1 failed, Item2 succeeded, Item3
                // duplicates, Item4 the invoices.
                ExportResult res = new ExportResult();
                res.Failed = exportResult.Item1;
                res.Succeeded = exportResult.Item2;
                res.Duplicates = exportResult.Item3;
                res.Faktury = exportResult.Item4;
                // Any invoice that still has no error list and is not marked Duplicate gets one
                // default error at level 1. Invoices that already hold errors keep only their own.
                foreach (dynamic v in res.Faktury)
                {
                    IFaktura faktura = (IFaktura)v;
                    if(faktura.SymfoniaExportErrorMessages == null && !(faktura.ExportStatus == FakturaStatus.Duplicate))
                    {
                        faktura.SymfoniaExportErrorMessages = new List<SymfoniaError>();
                        faktura.SymfoniaExportErrorMessages.Add(new SymfoniaError("Sprawdź, czy w bieżącym roku obrachunkowym istnieje dany typ dokumentu oraz, czy ustawienia kontrahenta bez NIP są prawidłowe", 1));
                    }
                }

                // The progress display is reset after every export, cancelled or not.
                ImportProgressBar.Value = 0;
                RemainFacturesCounter.Text = "0";
                FakturaTextBlock.Text = "";
                LoadingInfoGrid.Visibility = Visibility.Hidden;
                LoadingInfoGrid.Height = 0;
                ChangeExportButton(false);

                // Cancel is set outside this method while the export runs. After this message the
                // counts are still reported below.
                if (Cancel)
                {
                    MessageWindow.Show("Wysyłanie zostało przerwane.");
                }

                // When the failed, succeeded and duplicate counts are all zero, no result is
                // shown.
                if (exportResult.Item1 + exportResult.Item2 + exportResult.Item3 != 0)
                {
                    // The runtime type of Item4 picks the report. A List of Faktura_FA or
                    // Faktura_V7M opens the details window without blocking, and any other
                    // collection shows only the sent and error counts.
                    if (exportResult.Item4 is List<Faktura_FA> || exportResult.Item4 is List<Faktura_V7M>)
                    {
                        JPKFAExportDetailsWindow ExportDetailsWindow = new JPKFAExportDetailsWindow(res, false);
                        ExportDetailsWindow.Show();
                    }
                    else
                    {
                        MessageWindow.Show(
                            "Koniec wysyłki",
                            string.Format(
                                "Zakończono wysyłanie dokumentów do bufora w Symfonii:.\n\nWysłano:{0},\nBłędów:{1}\n",
                                exportResult.Item2, exportResult.Item1
                            )
                        );
                    }
                }
                // Resetting Cancel means the next export does not start out cancelled. It happens
                // only on the Yes path.
                Cancel = false;
            }
        }

        /// <summary>
        /// Follows the same steps as KSeFExport for a FakturowniaFA document, but totals
        /// price_gross_double and takes all invoices from GetFaktury().
        /// </summary>
        private async void FakturowniaExport()
        {
            // Same licence rule: a licence whose end rounds up to zero or fewer days, or an
            // inactive one, opens the registration dialog instead of exporting.
            var licenceDays = (int)Math.Ceiling((Licence.DataLicEnd - DateTime.Now).TotalDays);
            if (licenceDays <= 0 || !Licence.Aktywny)
            {
                RegisterNewlicence licenceWindow = new RegisterNewlicence(Licence, 2);
                licenceWindow.ShowDialog();
                Licence lic = licenceWindow.EditLicenceGrid.DataContext as Licence;
                if (lic.Equal(Licence))
                    return;
                this.Licence = lic;
                UpdateLicenceUI(Licence.DataLicEnd, Licence.FunLimitDok, Licence.Aktywny);
                return;
            }

            // The selected tab must hold a FakturowniaFAView.
            FakturowniaFAView fileView = XMLFileTC.SelectedContent as FakturowniaFAView;
            FakturowniaFA doc = fileView.Document;

            double brutto = 0.0;
            int cnt;

            // Same choice as in the KSeF path: ticked invoices 10.50 and 4.50 give cnt 2 and
            // brutto 15.0.
            if (GetExportSettings().CheckedOnly)
            {
                var faktury = doc.GetChecked();
                cnt = faktury.Count();
                foreach (var faktura in faktury)
                {
                    brutto += faktura.price_gross_double;
                }
            }
            else
            {
                var faktury = doc.GetFaktury();
                cnt = faktury.Count();
                foreach (var faktura in faktury)
                {
                    brutto += faktura.price_gross_double;
                }
            }

            string info = $"\nImportowanie plików z serwisu fakturownia.pl \n\nŁącznie: {cnt} dokumentów przeznaczonych do wysyłki.";
            // As in the KSeF path, the definitions of the saved year.
            var result = WysylanieDokumentowDoBuforaWindow.Show("fakturownia.pl", cnt.ToString(), brutto, User.Data.Definicje.Find(d => d.Year.ID == GetExportSettings().YearID).Definitions, User.Data.Rejestry, false);

            if (result.Result == MessageBoxResult.Yes)
            {
                JPKExporter exporter = new JPKExporter(User.GetDBSYM(), doc, GetExportSettings(), User.Company.ITG, Reader.GetKontrahentBezNipSettings(), DuplicatCheckedCheckBox.IsChecked.Value);

                // The duplicate search again runs off the UI thread, with exporter passed by ref.
                if (DuplicatCheckedCheckBox.IsChecked.Value)
                {
                    NameOfOperation.Content = "Szukam duplikatów";
                    LoadingInfoGrid.Visibility = Visibility.Visible;
                    LoadingInfoGrid.Height = double.NaN;
                    ImportProgressBar.IsIndeterminate = true;

                    ChangeExportButton(true);
                    await Task.Factory.StartNew(() => GetDuplicates(ref exporter));

                    LoadingInfoGrid.Visibility = Visibility.Hidden;
                    LoadingInfoGrid.Height = 0;
                    ImportProgressBar.IsIndeterminate = false;
                    ChangeExportButton(false);
                }

                // DK is cleared before sending here as well.
                exporter.DK.clear();

                ChangeExportButton(true);
                NameOfOperation.Content = "Wysyłanie dokumentów";
                (int, int, int, IEnumerable<IFaktura>) exportResult = await ExportFakturowniaDocument(doc, result.Definition, result.Rejestr, exporter);

                ExportResult res = new ExportResult();
                res.Failed = exportResult.Item1;
                res.Succeeded = exportResult.Item2;
                res.Duplicates = exportResult.Item3;
                res.Faktury = exportResult.Item4;
                // Same default error for invoices left without errors that are not duplicates.
                foreach (dynamic v in res.Faktury)
                {
                    IFaktura faktura = (IFaktura)v;
                    if (faktura.SymfoniaExportErrorMessages == null && !(faktura.ExportStatus == FakturaStatus.Duplicate))
                    {
                        faktura.SymfoniaExportErrorMessages = new List<SymfoniaError>();
                        faktura.SymfoniaExportErrorMessages.Add(new SymfoniaError("Sprawdź, czy w bieżącym roku obrachunkowym istnieje dany typ dokumentu oraz, czy ustawienia kontrahenta bez NIP są prawidłowe", 1));
                    }
                }

                ImportProgressBar.Value = 0;
                RemainFacturesCounter.Text = "0";
                FakturaTextBlock.Text = "";
                LoadingInfoGrid.Visibility = Visibility.Hidden;
                LoadingInfoGrid.Height = 0;
                ChangeExportButton(false);

                // Reports a cancelled export before the counts are shown.
                if (Cancel)
                {
                    MessageWindow.Show("Wysyłanie zostało przerwane.");
                }

                if (exportResult.Item1 + exportResult.Item2 + exportResult.Item3 != 0)
                {
                    if (exportResult.Item4 is List<Faktura_FA> || exportResult.Item4 is List<Faktura_V7M>)
                    {
                        JPKFAExportDetailsWindow ExportDetailsWindow = new JPKFAExportDetailsWindow(res, false);
                        ExportDetailsWindow.Show();
                    }
                    else if(exportResult.Item4 is List<FakturowniaFaktura>)
                    {
                        FakturowniaExportDetailsWindow ExportDetailsWindow = new FakturowniaExportDetailsWindow(res);
                        ExportDetailsWindow.Show();
                    }
                    else
                    {
                        MessageWindow.Show(
                            "Koniec wysyłki",
                            string.Format(
                                "Zakończono wysyłanie dokumentów do bufora w Symfonii:.\n\nWysłano:{0},\nBłędów:{1}\n",
                                exportResult.Item2, exportResult.Item1
                            )
                        );
                    }
                }
                // Cancel is cleared so the next export starts fresh.
                Cancel = false;
            }
        }
    }
}
