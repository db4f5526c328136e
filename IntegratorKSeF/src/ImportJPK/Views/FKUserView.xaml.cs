/*
 * Shows one company's working area. The constructor requires a connected user and loads the
 * company's settings. It takes the licence from the licence server, or from the stored licence
 * file when the server fails, and fills a side panel with its data. Each document source opens as
 * a tab of XMLFileTC: JPK XML files, KSeF invoice lists and invoices fetched from the Fakturownia
 * API. The tab starts with a loading view, which the finished document view replaces, or the tab
 * is removed on error. Loading and most ApplySettings/ApplySchemas pairs run on thread-pool tasks,
 * while views and tabs are handled on the UI thread.
 */
using FontAwesome.WPF;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Fakturownia;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.User;
using ImportJPK.DataModels.XMLDataModels;
using AccSchemas = ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using ImportJPK.Views;
using ImportJPK.Views.JPKFileViews;
using ImportJPK.Windows;
using MonitorLicencji.Models;
using Licence = MonitorLicencji.Models.Licence;
using Newtonsoft.Json;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.Others;
using IntegratorKSeF.DataModels.XMLDataModels;
using IntegratorKSeF.Properties;
using IntegratorKSeF.Views;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ImportJPK.Views
{
    /// <summary>
    /// Interaction logic for FKUserView.xaml
    /// </summary>
    public partial class FKUserView : UserControl
    {
        public FKUser User { get; set; }
        private MonitorLicencji.Models.LicenseDatabase Database { get; set; }
        public Licence Licence { get; set; }
        public XMLReader Reader { get; set; }
        /// <summary>
        /// Year whose document definitions GetDefinitions picks and whose ID ApplyFKStatus uses to
        /// query the database.
        /// </summary>
        public Year CurrentYear { get; set; }
        private Window Owner { get; set; }
        private JPKExporter Exporter { get; set; }
        private List<Kontrahent> UzgodnieniaKontrahentow { get; set; }
        /// <summary>
        /// False when XMLFilesHandler.CompatibilityCheck fails or the default FAS or V7S export
        /// settings are incomplete; ContentInit then shows a warning.
        /// </summary>
        private bool isActualVersion;
        private DispatcherTimer refreshConnectionTimer;
        private bool Cancel { get; set; } = false;
        private bool CancelKontrahenciChecking { get; set; } = false;
        /// <summary>
        /// True when the licence came from the stored file rather than the server; ContentInit
        /// shows OfflineTB for it.
        /// </summary>
        private bool isOffline = false;
        public ObservableCollection<Kontrahent> Kontrahents { get; set; } = null;
        public FKUserView(Window owner, FKUser user)
        {
            InitializeComponent();
            Owner = owner;

            // The view needs the company's NIP and settings, so a user without a working
            // connection gets an exception instead of a view.
            if (user.ConnectionCheck())
            {
                isActualVersion = XMLFilesHandler.CompatibilityCheck(user.NIP);
                User = user;
                Reader = new XMLReader(User.NIP);
                LoadInfoWindow();

                var exportSettingsFAS = Reader.GetExportSettings(FType.FAS);
                var exportSettingsV7 = Reader.GetExportSettings(FType.V7S);
                // Example: a FAS setting with an empty DocDefShortcut, or a V7S setting with
                // RejVatID 0, is enough to mark the settings as incomplete.
                if (!(exportSettingsFAS.DocDefShortcut != "" && exportSettingsFAS.RejVatID != 0 && exportSettingsV7.DocDefShortcut != "" && exportSettingsV7.RejVatID != 0))
                    isActualVersion = false;
            }
            else
            {
                throw new Exception("FKUserView: nie można wyświetlić widoku dla niezalogowanego użytkownika.");
            }

            refreshConnectionTimer = new DispatcherTimer();
            // Server first; on success the licence is also written to the licence file so a later
            // start without a connection can use it.
            if (LoadLicenceFromDatabase())
            {
                refreshConnectionTimer.Stop();
                SaveLicToFile();
            }
            else
            {
                refreshConnectionTimer.Stop();
                // Wczytujemy dane dostępu z przechowywacza
                if (LoadLicenceFromFile())
                {
                    // Uruchamiamy aplikację bez dostępu do Internetu na bazie licencji z przechowywacza
                    isOffline = true;
                }
                else
                {
                    // No licence from either source: Licence stays null and ContentInit, the side
                    // panel and the Exporter are all skipped, so only the info tab added by
                    // LoadInfoWindow exists.
                    return;
                }
            }

            // Reached only with a licence from the server or a matching one from the file.
            Licence.Valided = true;
            ContentInit();
            SidePanelToggle(true);
            // The exporter is built last because it needs the user's Symfonia database symbol and
            // the company's export settings.
            Exporter = new JPKExporter(User.GetDBSYM(), GetExportSettings(), Reader.GetKontrahentBezNipSettings(), User.Company.ITG);
        }

        /// <summary>
        /// Licencja z serwera licencji, wyszukana po numerze licencji Symfonii firmy. Brak
        /// połączenia albo licencji daje false.
        /// </summary>
        private bool LoadLicenceFromDatabase()
        {
            try
            {
                // Any exception, including a failed connection, lands in the catch below and
                // counts as no licence.
                Database = new MonitorLicencji.Models.LicenseDatabase();
                Database.OpenConnection();
                Licence = Database.GetLicence(User.GetLicence().Nr);
                return Licence != null;
            }
            catch (Exception)
            {
                Licence = null;
                return false;
            }
        }

        /// <summary>
        /// Licencja z przechowywacza (pliku licencji); musi należeć do licencji Symfonii firmy.
        /// </summary>
        private bool LoadLicenceFromFile()
        {
            try
            {
                // GeneralLicenceCheck fills Licence from the file and compares its Symfonia number
                // with the company's; a mismatch or an exception ends below with Licence cleared.
                if (GeneralLicenceCheck())
                    return true;
            }
            catch (Exception)
            {
            }
            Licence = null;
            return false;
        }

        /// <summary>
        /// Zapisuje licencję z serwera w przechowywaczu, z którego LoadLicenceFromFile czyta ją przy
        /// starcie bez połączenia. Nieudany zapis odbiera tylko tę możliwość.
        /// </summary>
        private void SaveLicToFile()
        {
            try
            {
                Encoder.SaveEncryptedData(Licence);
            }
            catch (Exception ex)
            {
                Windows.MessageWindow.Show("Nie udało się zapisać licencji w pliku licencji: " + ex.Message);
            }
        }

        /// <summary>
        /// Widok po wczytaniu licencji: panel boczny z danymi licencji i ostrzeżenie, gdy ustawienia
        /// firmy były niepełne (CompatibilityCheck, domyślne ustawienia eksportu FAS i V7).
        /// </summary>
        private void ContentInit()
        {
            // The hide button only appears once a licence is loaded.
            HideButton.Visibility = Visibility.Visible;
            OfflineTB.Visibility = isOffline ? Visibility.Visible : Visibility.Collapsed;
            UpdateLicenceUI(Licence.DataLicEnd, Licence.FunLimitDok, Licence.Aktywny);
            if (!isActualVersion)
                Windows.MessageWindow.Show("Ustawienia firmy", "Ustawienia firmy zostały uzupełnione wartościami domyślnymi albo nie mają domyślnego typu dokumentu i rejestru VAT. Sprawdź je w oknie ustawień.", MessageBoxButton.OK, Windows.MessageBoxImage.Warning);
        }

        private void SidePanelToggle(bool show)
        {
            // HideButton.Tag records the panel state as "Hide" (shown) or "Show" (hidden);
            // HideButton_Click and ExportMIClicked read it.
            SidePanel.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            HideButton.Tag = show ? "Hide" : "Show";
            HideButton.Content = show ? "»" : "«";
        }

        private void HideButton_Click(object sender, RoutedEventArgs e)
        {
            // Tag "Show" means the panel is hidden, so the click shows it; any other tag hides it.
            SidePanelToggle(HideButton.Tag.ToString() == "Show");
        }

        private void UpdateLicenceUI(DateTime dataLicEnd, int funLimitDok, bool aktywny)
        {
            LicEndDateTB.Text = dataLicEnd.ToShortDateString();
            // A limit of 0 means unlimited; the loaders pass the same FunLimitDok value on.
            LicLimitTB.Text = funLimitDok == 0 ? "bez limitu" : funLimitDok.ToString();
            LicStatusTB.Text = aktywny ? "aktywna" : "nieaktywna";
        }

        internal void LicenceButton_Click(object sender, RoutedEventArgs e)
        {
            LicenceWindow licenceWindow = new LicenceWindow(User.GetLicence(), Licence) { Owner = Owner };
            // The licence window can ask for a licence file; LoadLicence then opens the file
            // dialog and refreshes the panel.
            licenceWindow.LoadLicenceFileEvent += LoadLicence;
            licenceWindow.ShowDialog();
        }

        /// <summary>
        /// Panel boczny pokazuje nagłówek dokumentu wybranej zakładki. Widoki plików podnoszą to
        /// zdarzenie także po wczytaniu (FakturyKSeFView2.UserControl_Loaded).
        /// </summary>
        private void XMLFileTC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles up from selectors inside the
            // tabs, so only changes of the tab control itself update the header. Content that is
            // not an IJPKFileView, such as the info or loading view, clears it to null.
            if (e.Source == XMLFileTC)
                DocumentInfoGrid.DataContext = (XMLFileTC.SelectedContent as IJPKFileView)?.GetDocument().Header;
        }

        /// <summary>
        /// Przerywa wysyłanie po bieżącym dokumencie.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Only sets the flag; the sending loop reads it.
            Cancel = true;
        }

        /// <summary>
        /// Łączy faktury z kontrahentami uzgodnionymi wcześniej z kartoteką Symfonii (plik
        /// kontrahentów firmy). Wątek roboczy: bez dostępu do UI.
        /// </summary>
        private void ApplyContractors(List<Faktura_FA> faktury)
        {
            // Contractors reconciled earlier are read from the company's contractor file on every
            // call.
            List<Kontrahent> kontrahenci = XMLReader.GetContractors(User.NIP);
            foreach (Faktura_FA faktura in faktury)
            {
                // Matching uses Kontrahent.Equals; invoices without a match keep their contractor
                // unchanged.
                Kontrahent uzgodniony = kontrahenci.FirstOrDefault(k => k.Equals(faktura.Kontrahent));
                if (uzgodniony != null)
                {
                    faktura.Kontrahent.Pozycja = uzgodniony.Pozycja;
                    faktura.Kontrahent.IsNewKontrahent = Kontrahent.IsNewKontrahentStatus.Istniejacy;
                }
            }
        }

        #region Ustawienia i schematy z pliku ustawień firmy (wątek roboczy: bez dostępu do UI)
        private DocDefinitions GetDefinitions()
        {
            // Null when the user has no definitions for CurrentYear.
            return User.Data.Definicje.Find(d => d.Year.ID == CurrentYear.ID);
        }

        private AccSchemas.FASchema GetDefaultSchema(AccSchemas.Operation operation)
        {
            // First schema marked as default for the operation, or null when none is.
            return Reader.GetFASchemas().FirstOrDefault(s => s.IsDefault && s.Operation == operation);
        }

        /// <summary>
        /// Pliki JPK: opisy, typy dokumentów, rejestry i okres VAT z ustawień eksportu, potem kursy
        /// walut. NIP kontrahenta zagranicznego dostaje kod kraju.
        /// </summary>
        private void ApplySettings(JPKFAView view)
        {
            ExportWg exportWg = Reader.GetGeneralExportSettings().ExportWg;
            // Sales documents use the FAS export settings, purchases the FAZ ones. Rate settings
            // are applied to the view afterwards.
            view.Document.ApplySettings(Reader.GetExportSettings(view.Operation == AccSchemas.Operation.Sell ? FType.FAS : FType.FAZ), Reader.GetDocTypeSchemas(view.Operation),
                GetDefinitions(), User.Data.Rejestry, exportWg, true, Reader.GetFASchemas());
            view.ApplySettings(Reader.GetRateSettings(), exportWg);
        }

        private void ApplySchemas(JPKFAView view)
        {
            view.Document.ApplySchemas(Reader.GetFASchemas());
        }

        /// <summary>
        /// JPK_V7M ma sprzedaż i zakup: schematy typów dokumentów obu operacji.
        /// </summary>
        private void ApplySettings(JPKV7View view)
        {
            // Both the V7S and V7Z export settings go in, together with one list of sales and
            // purchase document-type schemas.
            view.Document.ApplySettings(Reader.GetExportSettings(FType.V7S), Reader.GetExportSettings(FType.V7Z),
                Reader.GetDocTypeSchemas(AccSchemas.Operation.Sell).Concat(Reader.GetDocTypeSchemas(AccSchemas.Operation.Buy)).ToList(),
                GetDefinitions(), User.Data.Rejestry, Reader.GetFASchemas());
            view.ApplySettings(Reader.GetRateSettings(), Reader.GetGeneralExportSettings().ExportWg);
        }

        private void ApplySchemas(JPKV7View view)
        {
            // Unlike the FA views, this one gets only the default sales and default purchase
            // schema; either can be null.
            view.Document.ApplySchemas(GetDefaultSchema(AccSchemas.Operation.Sell), GetDefaultSchema(AccSchemas.Operation.Buy));
        }

        private void ApplySettings(JPKMAGView view)
        {
            List<ExportSettings> mags = Reader.GetMagExportSettings();
            // One export setting per warehouse document type; a type with no setting is passed as
            // null.
            view.Document.ApplySettings(mags.Find(m => m.Type == FType.PZ), mags.Find(m => m.Type == FType.WZ), mags.Find(m => m.Type == FType.RW),
                mags.Find(m => m.Type == FType.MMP), mags.Find(m => m.Type == FType.MMR), GetDefinitions(), Reader.GetDocTypeSchemas());
        }

        private void ApplySchemas(JPKMAGView view)
        {
            view.Document.ApplySchemas(Reader.GetMAGSchemas());
        }

        private void ApplySettings(FakturyKSeFView2 view)
        {
            ExportWg exportWg = Reader.GetGeneralExportSettings().ExportWg;
            // Both ApplySettings overloads of the view are used: document settings first, then
            // rate settings with the same ExportWg.
            view.ApplySettings(Reader.GetExportSettings(), Reader.GetDocTypeSchemas(view.Operation), GetDefinitions(), User.Data.Rejestry, exportWg, true);
            view.ApplySettings(Reader.GetRateSettings(), exportWg);
        }

        private void ApplySchemas(FakturyKSeFView2 view)
        {
            view.ApplySchemas(Reader.GetFASchemas());
        }

        private void ApplySettings(FakturyKSeFView view)
        {
            // Runs on the calling thread; KSeFApiGetFaktury calls it on the UI thread.
            view.ApplySettings(Reader.GetExportSettings(), Reader.GetDocTypeSchemas(view.operation), GetDefinitions(), User.Data.Rejestry, Reader.GetGeneralExportSettings().ExportWg, true);
        }

        private void ApplySchemas(FakturyKSeFView view)
        {
            view.ApplySchemas(Reader.GetFASchemas());
        }

        private void ApplySettings(FakturowniaFAView view)
        {
            view.Document.ApplySettings(Reader.GetExportSettings(FType.FAS), Reader.GetDocTypeSchemas(), GetDefinitions(), User.Data.Rejestry, Reader.GetGeneralExportSettings().ExportWg, true);
        }

        private void ApplySchemas(FakturowniaFAView view)
        {
            view.Document.ApplySchemas(Reader.GetFASchemas());
        }
        #endregion

        public void LoadInfoWindow()
        {
            // The tab is created with a loading view and its content is replaced by InfoView right
            // after it is added.
            TabItem info = new TabItem
            {
                Header = "INFORMACJE",
                IsSelected = true,
                Content = new FileLoadingView()
            };

            XMLFileTC.Items.Add(info);

            info.Content = new IntegratorKSeF.Views.InfoView();
        }

        public void LogOut()
        {
            try
            {
                // A failed logout is only reported; the view stays as it is.
                User.LogOut();
            }
            catch (Exception ex)
            {
                Windows.MessageWindow.Show("Wystąpił nieoczekiwany błąd podczas próby wylogowania: " + ex.Message);
            }
        }

        public void ExportMIClicked()
        {
            // While the side panel is hidden, the first export click only shows the panel;
            // exporting needs a second click.
            if (HideButton.Tag.ToString() == "Show")
            {
                HideButton.Tag = "Hide";
                SidePanelToggle(true);
            }
            else if (XMLFileTC.SelectedContent is IJPKFileView || XMLFileTC.SelectedContent is FakturowniaFAView)
            {
                Export();
            }
            else
            {
                Windows.MessageWindow.Show("Wczytaj plik JPK, aby wysłać dokumenty do Symfonii.");
            }
        }

        private void LoadLicence()
        {
            OpenFileDialog licFillDialog = new OpenFileDialog
            {
                Filter = "Pliki licencji (*.lic)|*.lic|Wszystkie pliki (*.*)|*.*"
            };

            // ShowDialog returns bool?; it is true only when the user confirmed a file.
            if ((bool)licFillDialog.ShowDialog())
            {
                string loadingText;
                // The chosen file is loaded into the licence storage first; GeneralLicenceCheck
                // then reads it back and checks it against the company's Symfonia licence number.
                var result = Encoder.LoadLicenceFile(licFillDialog.FileName);
                if (result)
                {
                    if (GeneralLicenceCheck())
                    {
                        loadingText = "Pomyślnie załadowano plik licencji.";
                    }
                    else
                    {
                        loadingText = "Wskazana licencja jest niezgodna z danymi Symfonii lub straciła ważność.\n";
                    }
                }
                else
                {
                    loadingText = "Nie udało się załadować pliku licencji.";
                }
                // This runs even when loading failed, so the UI shows whatever Licence held
                // before (none without a licence).
                if (Licence != null) UpdateLicenceUI(Licence.DataLicEnd, Licence.FunLimitDok, Licence.Aktywny);
                Windows.MessageWindow.Show(loadingText);
            }
        }

        private Licence GetEncryptedData()
        {
            // Returns the stored licence only when it matches the company; otherwise null, which
            // FakturowniaApiGetFaktury turns into an exception caught by its own handler.
            if (GeneralLicenceCheck())
            {
                return Encoder.GetEncryptedData();
            }
            return null;
        }

        private bool LicenceCompatibilityCheck(string licenceNr)
        {
            // Compares the Symfonia licence number stored in the licence with the one of the
            // logged-in company.
            if (licenceNr != User.GetLicence().Nr)
            {
                return false;
            }
            return true;
        }

        public bool GeneralLicenceCheck()
        {
            // Licence is replaced even when the numbers below do not match, so a mismatching
            // licence stays in Licence after a false result.
            Licence = Encoder.GetEncryptedData();

            if (!LicenceCompatibilityCheck(Licence.LicSymf))
            {
                return false;
            }

            UpdateLicenceUI(Licence.DataLicEnd, Licence.FunLimitDok, Licence.Aktywny);
            return true;
        }

        public async void FileLoad(string fileType)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Pliki jpk (*.xml)|*.xml|Wszystkie pliki (*.*)|*.*"
            };

            if ((bool)openFileDialog.ShowDialog())
            {
                var filePath = openFileDialog.FileName;
                bool nipCheck = true;

                try
                {
                    JPKLoader loadingTool = new JPKLoader(filePath);
                    var header = loadingTool.GetHeader();
                    // The NIP in the file header is compared with the company's; the user can
                    // still accept a mismatch.
                    nipCheck = header.JPKNIP == User.NIP;

                    if (!nipCheck)
                    {
                        var result = MessageWindow.Show("Ostrzeżenie", "NIP zawarty w dokumencie JPK różni się od NIPu bieżącej firmy.\nCzy kontynuować?", MessageBoxButton.YesNo);
                        if (result == MessageBoxResult.Yes)
                        {
                            nipCheck = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageWindow.Show("Wystąpił błąd podczas otwierania pliku:\n" + ex.Message);
                }

                if (nipCheck)
                {
                    string title = openFileDialog.SafeFileName;
                    // The tab title is the file name without its last extension. A name with no
                    // dot gives index -1 and is used whole.
                    int index = title.LastIndexOf('.');
                    TabItem xmlfile = new TabItem
                    {
                        Header = index < 0 ? title : title.Remove(index),
                        IsSelected = true,
                        Content = new FileLoadingView()
                    };

                    // The tab shows the loading view while the document loads; its content is
                    // swapped only after loading succeeds.
                    XMLFileTC.Items.Add(xmlfile);
                    try
                    {
                        JPKLoader loadingTool = new JPKLoader(filePath);

                        switch (fileType)
                        {
                            case "LoadXMLV7_MI":
                                var v7 = await LoadJPK(loadingTool);
                                // The full list starts as the filtered list loaded from the file;
                                // DateSelectionWindow then gets the file path and the document.
                                v7.FakturyPelne = v7.FakturyPrzefiltrowane;

                                DateSelectionWindow dateSelectionWindowV7 = new DateSelectionWindow(filePath, v7);
                                dateSelectionWindowV7.Owner = Owner;
                                dateSelectionWindowV7.ShowDialog();

                                var view = new JPKV7View(v7, Reader, User, CurrentYear, Owner);
                                // Settings and schemas read the company files on a worker thread;
                                // the view is created before, and after the await the code
                                // continues on the UI thread where the tab content is set.
                                await Task.Factory.StartNew(() =>
                                {
                                    ApplySettings(view);
                                    ApplySchemas(view);
                                });
                                xmlfile.Content = view;
                                break;
                            case "LoadXML_MI":
                                JPK_FA fas = await LoadJPK(loadingTool, AccSchemas.Operation.Sell);
                                fas.FakturyPelne = fas.FakturyPrzefiltrowane;

                                DateSelectionWindow dateSelectionWindowFAS = new DateSelectionWindow(filePath, fas);
                                dateSelectionWindowFAS.Owner = Owner;
                                dateSelectionWindowFAS.ShowDialog();

                                var viewF = new JPKFAView(fas, Licence, AccSchemas.Operation.Sell, Reader, User, CurrentYear, Owner);

                                var exportRej = Reader.GetGeneralExportSettings().ExportRej;

                                // Marks sales invoices already present in the accounting database;
                                // this query runs on the UI thread before the worker task.
                                ApplyFKStatus(fas.FakturyPelne);

                                await Task.Factory.StartNew(() =>
                                {
                                    // Contractor matching runs before ApplySettings, so the
                                    // settings see the reconciled contractors.
                                    ApplyContractors(fas.FakturyPelne);
                                    ApplySettings(viewF);
                                    ApplySchemas(viewF);
                                });
                                xmlfile.Content = viewF;
                                break;
                            case "LoadXMLFAZ_MI":
                                JPK_FA faz = await LoadJPK(loadingTool, AccSchemas.Operation.Buy);
                                faz.FakturyPelne = faz.FakturyPrzefiltrowane;

                                DateSelectionWindow dateSelectionWindowFAZ = new DateSelectionWindow(filePath, faz);
                                dateSelectionWindowFAZ.Owner = Owner;
                                dateSelectionWindowFAZ.ShowDialog();

                                DocumentInfoGrid.DataContext = loadingTool.GetHeader();
                                var faView = new JPKFAView(faz, Licence, AccSchemas.Operation.Buy, Reader, User, CurrentYear, Owner);

                                await Task.Factory.StartNew(() =>
                                {
                                    ApplyContractors(faz.FakturyPelne);
                                    ApplySettings(faView);
                                    ApplySchemas(faView);
                                });
                                xmlfile.Content = faView;
                                break;
                            case "LoadXMLMAG_MI":
                                JPK_MAG mg = await LoadJPKMAG(loadingTool);
                                JPKMAGView magView = new JPKMAGView(mg);
                                DocumentInfoGrid.DataContext = loadingTool.GetHeader();

                                await Task.Factory.StartNew(() =>
                                {
                                    ApplySettings(magView);
                                    ApplySchemas(magView);
                                });
                                xmlfile.Content = magView;
                                break;
                        }

                        // For every file type the side panel ends up showing the loaded file's
                        // header.
                        DocumentInfoGrid.DataContext = loadingTool.GetHeader();

                        // Success leaves the tab in place; only the catch path reaches the removal
                        // below.
                        return;
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.Show("Wystąpił błąd podczas otwierania pliku:\n" + ex.Message);
                    }

                    // The file's tab is removed after a loading error.
                    XMLFileTC.Items.Remove(xmlfile);
                }
            }
        }

        private async Task<JPK_FA> LoadJPK(JPKLoader loader, AccSchemas.Operation operation)
        {
            JPK_FA doc = null;
            // Loading runs on the thread pool; the captured doc is read only after the await, once
            // the task has finished.
            await Task.Factory.StartNew(() =>
            {
                // The licence's document limit is passed to the loader; 0 means no limit, as in
                // UpdateLicenceUI.
                doc = loader.LoadJPKFA(operation, Licence.FunLimitDok, Reader.GetFieldSettings(), Reader.GetGeneralExportSettings().ExportRej);
            });
            return doc;
        }

        private async Task<JPK_V7M> LoadJPK(JPKLoader loader)
        {
            JPK_V7M doc = null;
            await Task.Factory.StartNew(() =>
            {
                int limit = Licence.FunLimitDok;
                FieldSettings fs = Reader.GetFieldSettings();
                doc = loader.LoadJPKV7(limit, fs);
            });
            return doc;
        }

        private async Task<JPK_MAG> LoadJPKMAG(JPKLoader loader)
        {
            JPK_MAG doc = null;
            await Task.Factory.StartNew(() =>
            {
                doc = loader.LoadJPKMAG(Licence.FunLimitDok, Reader.GetFieldSettings());
            });
            return doc;
        }

        public void KSeFApiGetFaktury(DateTime? startDate, DateTime? endDate, List<ImportJPK.DataModels.KSeF.Faktura> factureList, AccSchemas.Operation operation)
        {
            // Convert.ToString of a null DateTime? gives an empty string, so a missing date adds
            // nothing to the tab title. Otherwise the first ten characters are kept, the date part
            // in a culture that writes dd.MM.yyyy.
            string fromText = Convert.ToString(startDate);
            if (startDate.HasValue)
            {
                fromText = "od " + fromText.Substring(0, 10);
            }

            string toText = Convert.ToString(endDate);
            if (endDate.HasValue)
            {
                toText = "do " + toText.Substring(0, 10);
            }

            TabItem xmlfile = new TabItem
            {
                Header = "KSeF " + fromText + " " + toText,
                IsSelected = true,
                Content = new FileLoadingView()
            };

            try
            {
                XMLFileTC.Items.Add(xmlfile);

                FakturyKSeFView viewFa = new FakturyKSeFView(factureList, Owner, User.NIP, Licence, operation);
                // The casts throw when a date is null. The tab is already added at that point and
                // is removed again below.
                viewFa.Document.Header.DateFrom = (DateTime)startDate;
                viewFa.Document.Header.DateTo = (DateTime)endDate;

                // Selects the first invoice of the list.
                viewFa.FactureList.SelectedIndex = 0;
                // Both steps run on the UI thread here, schemas before settings, unlike the
                // worker-thread order used elsewhere.
                ApplySchemas(viewFa);
                ApplySettings(viewFa);

                xmlfile.Content = viewFa;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd danych konfiguracyjnych lub połączenia z internetem. " + ex.Message);
                // Clearing the content before removing the tab releases the partly built view.
                xmlfile.Content = null;
                XMLFileTC.Items.Remove(xmlfile);
                return;
            }
        }
        public void ApplyFKStatus(List<Faktura_FA> faktury)
        {
            try
            {
                // The database service is opened for the user and CurrentYear's ID; any failure is
                // shown and the invoices are left unmarked.
                var db = new DatabaseServiceSQL(User, CurrentYear.ID);
                var fakdupshortcut = db.GetFakDupShortcuts();

                foreach (var item in faktury)
                {
                    // Only marks duplicates; InFK is never set back to false here.
                    if (item.IsDuplicate(fakdupshortcut)) item.InFK = true;
                }
            }
            catch (Exception ex)
            {
                Windows.MessageWindow.Show(ex.Message);
            }
        }
        public async void KSeFApiGetFaktury2(DateTime? startDate, DateTime? endDate, List<Faktura_KSeF> factureList, AccSchemas.Operation operation)
        {
            string fromText = Convert.ToString(startDate);
            if (startDate.HasValue)
            {
                fromText = "od " + fromText.Substring(0, 10);
            }

            string toText = Convert.ToString(endDate);
            if (endDate.HasValue)
            {
                toText = "do " + toText.Substring(0, 10);
            }

            TabItem xmlfile = new TabItem
            {
                Header = "KSeF 2.0 " + fromText + " " + toText,
                IsSelected = true,
                Content = new FileLoadingView()
            };

            try
            {
                XMLFileTC.Items.Add(xmlfile);

                // The document gets an empty header; the date range is filled in below.
                KSeFFa2 doc = new KSeFFa2(new JPKHeader(), factureList);
                var exportRej = Reader.GetAkceptujfakturySettings();

                FakturyKSeFView2 viewFa = new FakturyKSeFView2(doc, Licence, operation, Reader, User, CurrentYear, Owner);
                viewFa.Document.Header.DateFrom = (DateTime)startDate;
                viewFa.Document.Header.DateTo = (DateTime)endDate;
                // The KSeF invoices are treated as Faktura_FA for the duplicate check; an element
                // of another type makes Cast throw, and the tab is removed in the catch.
                ApplyFKStatus(doc.Faktury.Cast<Faktura_FA>().ToList());

                // Settings and schemas are read on a worker thread; the tab content is set after
                // the await.
                await Task.Factory.StartNew(() =>
                {
                    ApplySettings(viewFa);
                    ApplySchemas(viewFa);
                });
                xmlfile.Content = viewFa;

                // The sync question is asked only for purchase invoices, when the licence grants
                // FunAkceptuj and the acceptance settings say a connection is possible.
                if (operation == AccSchemas.Operation.Buy && Licence.FunAkceptuj && exportRej.ConnectionIsPossible()) await viewFa.InitSyncQuestion();

                // Runs after the tab shows the view and after any sync question.
                viewFa.ApplyDefDocSettings();
                // Calls the unchecked handler directly, with no sender or event data.
                viewFa.ShowUniquesButton_Unchecked(null, null);
            }
            catch (Exception err)
            {
                MessageBox.Show("Błąd danych konfiguracyjnych lub połączenia z internetem. " + err.Message);
                xmlfile.Content = null;
                XMLFileTC.Items.Remove(xmlfile);
                return;
            }
        }

        public async void FakturowniaApiGetFaktury(string _apiKey, string _businessName, DateTime? _startDate, DateTime? _endDate)
        {
            // The account name becomes the subdomain and the API key is sent as a query parameter;
            // positions are included so VAT records can be built below.
            string url = "https://" + _businessName + ".fakturownia.pl/invoices.json?include_positions=true&api_token=" + _apiKey;
            if (_startDate != null && _endDate != null)
            {
                // The dates are inserted with DateTime's default text form for the current
                // culture.
                url += $"&period=more&date_to={_endDate}&date_from={_startDate}";
            }
            else if (_startDate != null)
            {
                url += $"&period=more&date_from={_startDate}";
            }
            else if (_endDate != null)
            {
                url += $"&period=more&date_to={_endDate}";
            }
            else
            {
                // With no dates at all, every period is requested.
                url += "&period=all";
            }

            string fromText = Convert.ToString(_startDate);
            if (_startDate != null)
            {
                fromText = "od " + fromText.Substring(0, 10);
            }

            string toText = Convert.ToString(_endDate);
            if (_endDate != null)
            {
                toText = "do " + toText.Substring(0, 10);
            }

            TabItem xmlfile = new TabItem
            {
                Header = "fakturownia.pl " + fromText + " " + toText + " ",
                IsSelected = true,
                Content = new FileLoadingView()
            };

            try
            {
                XMLFileTC.Items.Add(xmlfile);

                HttpClient client = new HttpClient();

                List<FakturowniaFaktura> listaFaktur = new List<FakturowniaFaktura>();

                string responseString = "";

                int i = 1;

                var encryptedData = GetEncryptedData();
                // A stored licence that does not match the company makes GetEncryptedData return
                // null, so this line throws and the catch removes the tab.
                var limit = encryptedData.FunLimitDok;

                // Pages are fetched from 1 upwards until the API returns an empty JSON array.
                // Example: limit 50 with 25 invoices per page stops after page 2, when the count
                // reaches 50, and keeps the first 50. A limit of 0 reads every page.
                while (responseString != "[]")
                {
                    responseString = await client.GetStringAsync(url + "&page=" + i.ToString());
                    listaFaktur.AddRange(JsonConvert.DeserializeObject<List<FakturowniaFaktura>>(responseString));
                    if (listaFaktur.Count() >= limit && limit != 0)
                    {
                        listaFaktur = listaFaktur.GetRange(0, limit);
                        break;
                    }
                    i++;
                }

                // Sorted by issue date; invoices issued at the same time are ordered by number.
                listaFaktur.Sort(delegate (FakturowniaFaktura f1, FakturowniaFaktura f2)
                {
                    int compareDate = f1.issue_date_datetime.CompareTo(f2.issue_date_datetime);
                    if (compareDate == 0)
                    {
                        return f1.number.CompareTo(f2.number);
                    }
                    return compareDate;
                });

                foreach (var faktura in listaFaktur)
                {
                    foreach (var pozycja in faktura.positions)
                    {
                        // A missing rate is derived from the amounts: tax 23 on net 100 gives 23 /
                        // 100 * 100 = 23, stored as "23".
                        if (pozycja.tax == "")
                        {
                            pozycja.tax = ((pozycja.total_price_tax_double / pozycja.total_price_net_double) * 100).ToString();
                        }

                        // Stays true when no existing record of the invoice has this position's
                        // rate, so a new record is added below.
                        bool utworzNowyZapis = true;

                        // Positions are summed per VAT rate string, so "23" and "23.0" count as
                        // different rates. The foreign-currency VAT is turned into PLN with the
                        // invoice's exchange rate and rounded to grosze.
                        foreach (var zapis in faktura.Zapisy)
                        {
                            if (zapis.StawkaVAT == pozycja.tax)
                            {
                                zapis.Netto += pozycja.total_price_net_double;
                                zapis.Vat += pozycja.total_price_tax_double;
                                // Example: a rate record at 0 with a position tax of 10 and an
                                // exchange rate of 4.3 gets 43.00 PLN.
                                zapis.VatPLN = Calculation.TwoDecimal(zapis.VatPLN + pozycja.total_price_tax_double * faktura.exchange_rate_den_double);
                                utworzNowyZapis = false;
                            }
                        }

                        if (utworzNowyZapis)
                        {
                            // The first position of a rate opens a record with its net, tax, PLN
                            // tax and rate text; later positions with the same rate are added into
                            // it above.
                            var nowyZapis = new Zapis(pozycja.total_price_net_double, pozycja.total_price_tax_double, Calculation.TwoDecimal(pozycja.total_price_tax_double * faktura.exchange_rate_den_double), pozycja.tax, "");
                            faktura.Zapisy.Add(nowyZapis);
                        }
                    }
                }

                // The view is built and configured on the UI thread, with schemas applied before
                // settings.
                FakturowniaFAView viewFakt = new FakturowniaFAView(listaFaktur, Owner, User.NIP);

                ApplySchemas(viewFakt);
                ApplySettings(viewFakt);

                xmlfile.Content = viewFakt;

                return;
            }
            catch (Exception ex)
            {
                // Any failure, from HTTP, JSON, licence or view setup, is reported and the tab is
                // removed.
                MessageBox.Show("Błąd danych konfiguracyjnych lub połączenia z internetem. " + ex.Message);
                xmlfile.Content = null;
                XMLFileTC.Items.Remove(xmlfile);
                return;
            }
        }
    }
}
