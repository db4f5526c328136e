/*
 * Sends the documents of the selected tab to Symfonia and reports how it went. Export picks the
 * path from the tab's content type. JPKExport checks the licence, asks for confirmation with the
 * count, the gross total and a definition/register choice, optionally loads existing shortcuts for
 * duplicate detection on a background task, then runs every document through the generic
 * ExportDocuments loop and opens a details window. ExportLocked and Cancel are shared state: the
 * first blocks overlapping runs, and the second is checked between documents and reset at the end
 * of each export that gets past confirmation.
 */
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Fakturownia;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.Tools;
using ImportJPK.Views.JPKFileViews;
using ImportJPK.Windows;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.Others;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Licence = MonitorLicencji.Models.Licence;

namespace ImportJPK.Views
{
    public partial class FKUserView : UserControl
    {
        /// <summary>
        /// True while documents are being sent, so a second export cannot start an overlapping run.
        /// </summary>
        private bool ExportLocked { get; set; } = false;

        /// <summary>
        /// Sends the documents of the selected tab: KSeF 2.0, fakturownia.pl or a JPK file.
        /// </summary>
        private void Export()
        {
            // ExportLocked is changed only through ChangeExportButton, around the duplicate search
            // and the send loop, so a click during a running export is ignored rather than queued.
            if (ExportLocked)
                return;
            // The tests run in order; a tab whose content matches none of the three types does
            // nothing.
            if (XMLFileTC.SelectedContent is IntegratorKSeF.Views.FakturyKSeFView2)
                KSeFExport();
            else if (XMLFileTC.SelectedContent is FakturowniaFAView)
                FakturowniaExport();
            else if (XMLFileTC.SelectedContent is IJPKFileView)
                JPKExport();
        }

        public GeneralExportSettings GetExportSettings()
        {
            // Read from Reader on every call, so each caller sees the settings as currently stored
            // rather than a copy taken earlier.
            return Reader.GetGeneralExportSettings();
        }

        /// <summary>
        /// Reads the documents already in the accounting year, so the exporter skips them.
        /// </summary>
        private void GetDuplicates(ref JPKExporter exporter)
        {
            // Runs on a worker task started by JPKExport; it only replaces exporter.Shortcuts, and
            // the year comes from the exporter's settings, not from the UI.
            exporter.Shortcuts = new DatabaseServiceSQL(User, exporter.Settings.YearID).GetFakDupShortcuts();
        }

        private void ChangeExportButton(bool locked)
        {
            ExportLocked = locked;
        }

        private async Task<(int, int, int, IEnumerable<Faktura_FA>)> ExportKSeFDocument(KSeFFa2 doc, DefinicjaDokumentu def, Rejestr rej, JPKExporter exporter)
        {
            // Items are cast to Faktura_FA here and again to Faktura_KSeF before KSeFExport, so
            // every entry must really be a Faktura_KSeF or the cast throws in the middle of the
            // send.
            List<Faktura_FA> faktury = (GetExportSettings().CheckedOnly ? doc.GetChecked() : doc.Faktury).Cast<Faktura_FA>().ToList();
            var wynik = await ExportDocuments(faktury, f => f.Kod, f => exporter.KSeFExport((Faktura_KSeF)SetDefinition(f, def, rej)));
            return (wynik.Item1, wynik.Item2, wynik.Item3, faktury);
        }

        private async Task<(int, int, int, IEnumerable<IFaktura>)> ExportFakturowniaDocument(FakturowniaFA doc, DefinicjaDokumentu def, Rejestr rej, JPKExporter exporter)
        {
            // CheckedOnly is read at call time; with it off, every downloaded invoice is sent,
            // checked or not.
            List<FakturowniaFaktura> faktury = GetExportSettings().CheckedOnly ? doc.GetChecked() : doc.GetFaktury();
            var wynik = await ExportDocuments(faktury, f => f.number, f =>
            {
                // A null choice keeps the invoice's own definition or register, the same rule
                // SetDefinition applies.
                if (def != null) f.Definition = def;
                if (rej != null) f.Rejestr = rej;
                return exporter.FakturowniaExport(f);
            });
            return (wynik.Item1, wynik.Item2, wynik.Item3, faktury);
        }

        /// <summary>
        /// The definition and register chosen in the send window replace the invoice's own.
        /// </summary>
        private static Faktura SetDefinition(Faktura faktura, DefinicjaDokumentu def, Rejestr rej)
        {
            if (def != null) faktura.Definition = def;
            if (rej != null) faktura.Rejestr = rej;
            return faktura;
        }

        /// <summary>
        /// Sends the documents one by one, showing the progress, until Cancel is set. Returns
        /// (failed, sent, duplicates).
        /// </summary>
        private async Task<(int, int, int)> ExportDocuments<T>(List<T> dokumenty, Func<T, string> kod, Func<T, Task<bool>> eksport)
        {
            // The counters go out as (failed, succeeded, duplicates), and callers deconstruct them
            // in that order.
            int failed = 0, succeded = 0, duplicates = 0;
            LoadingInfoGrid.Visibility = Visibility.Visible;
            // A NaN height makes the WPF grid size to its content; the cleanup in JPKExport sets
            // it back to 0.
            LoadingInfoGrid.Height = double.NaN;
            ImportProgressBar.Maximum = dokumenty.Count;
            // Cancel is checked only between documents, so a document already being sent finishes,
            // and the ones not reached are counted in no bucket.
            for (int i = 0; i < dokumenty.Count && !Cancel; i++)
            {
                FakturaTextBlock.Text = kod(dokumenty[i]);
                // The counter includes the current document: with 3 documents it reads 3, 2, 1,
                // while the progress bar reaches 1, 2, 3 after each send.
                RemainFacturesCounter.Text = (dokumenty.Count - i).ToString();
                // A false result counts as a duplicate only if the exporter left ExportStatus at
                // Duplicate; dynamic is used because T has no shared type with that property, so a
                // T without ExportStatus fails at run time.
                if (await eksport(dokumenty[i])) succeded++;
                else if (((dynamic)dokumenty[i]).ExportStatus == FakturaStatus.Duplicate) duplicates++;
                else failed++;
                ImportProgressBar.Value = i + 1;
            }
            return (failed, succeded, duplicates);
        }

        /// <summary>
        /// Exports the JPK_FA, JPK_V7M or JPK_MAG file of the selected tab, in the same order as
        /// KSeFExport: licence gate, confirmation, optional duplicate search, send, summary.
        /// </summary>
        private async void JPKExport()
        {
            // Ceiling keeps part-days: 0.3 days left gives 1 and passes; 0.5 days past the end
            // gives -0.5, which rounds to 0 and blocks.
            var licenceDays = (int)Math.Ceiling((Licence.DataLicEnd - DateTime.Now).TotalDays);
            if (licenceDays <= 0 || !Licence.Aktywny)
            {
                RegisterNewlicence licenceWindow = new RegisterNewlicence(Licence, 2);
                licenceWindow.ShowDialog();
                Licence lic = licenceWindow.EditLicenceGrid.DataContext as Licence;
                // Both branches return, so after registering a new licence the user must start the
                // export again.
                if (lic.Equal(Licence))
                    return;
                this.Licence = lic;
                UpdateLicenceUI(Licence.DataLicEnd, Licence.FunLimitDok, Licence.Aktywny);
                return;
            }

            IJPKFileView fileView = XMLFileTC.SelectedContent as IJPKFileView;
            JPKDocument doc = fileView.GetDocument();
            // Read once, so the counts shown in the confirmation and the list actually sent follow
            // the same choice.
            bool checkedOnly = GetExportSettings().CheckedOnly;
            var result = WysylanieDokumentowDoBuforaWindow.Show("plik JPK", fileView.GetCount(checkedOnly).ToString(), fileView.GetBrutto(checkedOnly), User.Data.Definicje.Find(d => d.Year.ID == GetExportSettings().YearID).Definitions, User.Data.Rejestry, false);
            // Any answer other than Yes, including closing the window, ends the export before any
            // exporter or database work.
            if (result.Result != MessageBoxResult.Yes) return;

            JPKExporter exporter = new JPKExporter(User.GetDBSYM(), doc, GetExportSettings(), User.Company.ITG, Reader.GetKontrahentBezNipSettings(), DuplicatCheckedCheckBox.IsChecked.Value);
            if (DuplicatCheckedCheckBox.IsChecked.Value)
            {
                NameOfOperation.Content = "Szukam duplikatów";
                LoadingInfoGrid.Visibility = Visibility.Visible;
                LoadingInfoGrid.Height = double.NaN;
                ImportProgressBar.IsIndeterminate = true;
                ChangeExportButton(true);
                // The search runs off the UI thread while exporting stays locked; the lambda's ref
                // points at the captured local, so Shortcuts lands on the same exporter that is
                // used below.
                await Task.Factory.StartNew(() => GetDuplicates(ref exporter));
                ImportProgressBar.IsIndeterminate = false;
                ChangeExportButton(false);
            }
            exporter.DK.clear();

            ChangeExportButton(true);
            NameOfOperation.Content = "Wysyłanie dokumentów";
            ExportResult res = new ExportResult();
            (int, int, int) wynik = (0, 0, 0);
            switch (doc)
            {
                case JPK_FA fa:
                    List<Faktura_FA> faktury = checkedOnly ? fa.GetChecked() : fa.GetFaktury();
                    // The chosen definition and register are written onto each invoice just before
                    // its own export, so documents not reached after Cancel are left unchanged.
                    wynik = await ExportDocuments(faktury, f => f.Kod, f => exporter.FAExport((Faktura_FA)SetDefinition(f, result.Definition, result.Rejestr)));
                    res.Faktury = faktury;
                    break;
                case JPK_V7M v7:
                    List<Faktura_V7M> fakturyV7 = checkedOnly ? v7.GetChecked() : v7.GetFaktury();
                    wynik = await ExportDocuments(fakturyV7, f => f.Kod, f => exporter.V7Export((Faktura_V7M)SetDefinition(f, result.Definition, result.Rejestr)));
                    res.Faktury = fakturyV7;
                    break;
                case JPK_MAG mag:
                    List<Magazyn> dokumenty = checkedOnly ? mag.GetChecked() : mag.Zapisy;
                    // Warehouse documents take only the chosen definition; the chosen register is
                    // not applied to them.
                    wynik = await ExportDocuments(dokumenty, m => m.Kod, async m =>
                    {
                        if (result.Definition != null) m.Definition = result.Definition;
                        bool ok = await exporter.MAGExport(m);
                        // The status is set here from the result, so a failed warehouse document
                        // is never counted as a duplicate by ExportDocuments.
                        m.ExportStatus = ok ? FakturaStatus.Success : FakturaStatus.Failed;
                        return ok;
                    });
                    res.Faktury = dokumenty;
                    break;
            }
            (res.Failed, res.Succeeded, res.Duplicates) = wynik;

            // Hides the progress area again and unlocks exporting before any message window
            // appears.
            ImportProgressBar.Value = 0;
            RemainFacturesCounter.Text = "0";
            FakturaTextBlock.Text = "";
            LoadingInfoGrid.Visibility = Visibility.Hidden;
            LoadingInfoGrid.Height = 0;
            ChangeExportButton(false);

            if (Cancel)
            {
                MessageWindow.Show("Wysyłanie zostało przerwane.");
            }
            // Skipped only when nothing was processed, e.g. an empty selection or a cancel before
            // the first document.
            if (res.Failed + res.Succeeded + res.Duplicates != 0)
            {
                // The flag tells the window that it is showing warehouse documents.
                JPKFAExportDetailsWindow ExportDetailsWindow = new JPKFAExportDetailsWindow(res, doc is JPK_MAG);
                ExportDetailsWindow.Show();
            }
            // Reset at the end so that a leftover cancel request does not stop the next export at
            // once.
            Cancel = false;
        }
    }
}
