/*
 * Edits one company's settings. It reads each settings group from the XMLReader into controls,
 * keeps the loaded objects in fields and writes them back when Save is clicked. The NIP-only
 * constructor sets up the KSeF server, the two authentication modules and service access. The
 * constructor that takes a user also fills the document-type tabs, warehouse rows, accounting and
 * VAT schemas, rates, the contractor without NIP and the JPK fields. SaveButton_Click first runs
 * the checks that can stop the save (document settings, KSeF authentication, duplicate fields) and
 * only then writes the other groups and the chosen module. The server and authentication-type
 * combo boxes drive the token and certificate modules, and the Save button is switched through
 * HandleAccessibility.
 */
using ImportJPK.DataModels;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.User;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using ImportJPK.Views;
using IntegratorKSeF.DataModels.KSeF2._0.Certificates;
using IntegratorKSeF.DataModels.XMLDataModels;
using IntegratorKSeF.Views;
using LandaTro.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Ustawienia firmy: serwer KSeF i sposób uwierzytelniania (token albo certyfikat).
    /// </summary>
    public partial class DefaultValuesWindow : Window, ICertificateAccessibility
    {
        /// <summary>
        /// Both modules live for the whole window. SelectedModule picks one of them by the chosen
        /// authentication type, while a server change reloads both.
        /// </summary>
        private readonly TokenConfiguration TokenConfiguration;
        private readonly CertificateConfiguration CertificateConfiguration;
        private readonly XMLReader Reader;
        /// <summary>
        /// Each key is the control shown in one document-type tab, and its value is the
        /// ExportSettings that control was initialized with. SaveDocSettings calls Save on the
        /// control before writing the value. This dictionary stays empty with the NIP-only
        /// constructor.
        /// </summary>
        private readonly Dictionary<DefTypeOptionConfig, ExportSettings> DocConfigs = new Dictionary<DefTypeOptionConfig, ExportSettings>();
        /// <summary>
        /// Warehouse document rows, each built from one MAG export setting. Filled only by the
        /// constructor that takes a user.
        /// </summary>
        private readonly List<DocRowJPK> MagRows = new List<DocRowJPK>();

        /// <param name="reader">Czytnik ustawień otwartego widoku firmy: zapisane zmiany widzi od razu.</param>
        public DefaultValuesWindow(string nip, XMLReader reader)
        {
            InitializeComponent();
            Reader = reader;
            ServerCB.ItemsSource = Enum.GetValues(typeof(SerwerKsefType));
            // Setting SelectedItem here raises ServerCB_SelectionChanged before the modules exist,
            // which is why that handler returns while TokenConfiguration is null.
            ServerCB.SelectedItem = reader.GetSerwerKsefFromFile();
            // Descriptions are listed in Enum.GetValues order, and the selected index is cast
            // straight back to the enum elsewhere in the window. That works while the enum values
            // run 0, 1, 2… in order.
            AuthTypeCB.ItemsSource = Enum.GetValues(typeof(KSeFAuthorizationType)).Cast<KSeFAuthorizationType>().Select(a => a.ToDescription()).ToList();

            // Oba moduły są w oknie od początku, bo szukają w nim wybranego serwera.
            TokenConfiguration = new TokenConfiguration(nip, reader);
            CertificateConfiguration = new CertificateConfiguration(nip, reader);
            TokenCC.Content = TokenConfiguration;
            CertificateCC.Content = CertificateConfiguration;
            // Set only after both modules are created, because this assignment raises
            // AuthTypeCB_SelectionChanged, which reads CertificateConfiguration.IsSaved.
            AuthTypeCB.SelectedIndex = (int)reader.GetKsefAuthTypeFromFile();
            // Konstruktor CertificateConfiguration nie wywołuje Init; robi to okno, gdy moduł jest już w nim.
            Loaded += (s, e) => CertificateConfiguration.Init();
            LoadAccessSettings();
        }

        /// <summary>
        /// Ustawienia z domyślnymi typami dokumentów, rejestrami i schematami księgowania: definicje
        /// dokumentów roku yearId i rejestry VAT z bazy firmy.
        /// </summary>
        public DefaultValuesWindow(XMLReader reader, FKUser user, int yearId) : this(user.NIP, reader)
        {
            FKUserData data = user.Data;
            // The four JPK export types get one tab each, in this order. SaveDocSettings finds an
            // invalid tab by the position of its config among the DocConfigs keys, which are added
            // in the same loop.
            foreach (FType type in new[] { FType.FAS, FType.FAZ, FType.V7S, FType.V7Z })
            {
                ExportSettings settings = Reader.GetExportSettings(type);
                DefTypeOptionConfig config = new DefTypeOptionConfig();
                config.Init(data.Definicje, data.Rejestry, yearId, settings);
                config.SetDefaultValues();
                DocConfigs.Add(config, settings);
                DocSettingsTC.Items.Add(new TabItem { Header = DocHeaders[type], Content = config });
            }
            foreach (ExportSettings settings in Reader.GetMagExportSettings())
            {
                // Definitions for yearId only, or null when the company has none for that year.
                DocRowJPK row = new DocRowJPK(settings, data.Definicje.Find(d => d.Year.ID == yearId)?.Definitions);
                MagRows.Add(row);
                MagDocsSP.Children.Add(row);
            }
            LoadSchemas();
            LoadGeneral(data.Years);
            // Looked up again for the KSeF and document-type grids; null when yearId has no
            // definitions.
            List<DefinicjaDokumentu> definitions = data.Definicje.Find(d => d.Year.ID == yearId)?.Definitions;
            LoadKSeFDocs(definitions, data.Rejestry);
            LoadDocTypeSchemas(definitions, data.Rejestry);
            LoadVatSchemas();
            LoadRate();
            // The property is static, so the contractor window opened by
            // SelectKontrahentBezNip_Click reads contractors from this user's company.
            SymfoniaKontrahenciWindow.User = user;
            LoadKontrahentBezNip();
            LoadFields();
        }

        /// <summary>
        /// Tab headers for the four export types created in the constructor.
        /// </summary>
        private static readonly Dictionary<FType, string> DocHeaders = new Dictionary<FType, string>
        {
            { FType.FAS, "JPK_FA sprzedaż" }, { FType.FAZ, "JPK_FA zakup" }, { FType.V7S, "JPK_V7 sprzedaż" }, { FType.V7Z, "JPK_V7 zakup" },
        };

        private void LoadSchemas()
        {
            // FA and MAG schemas are shown in one list; the FA sequence is cast to the base type
            // so Concat can join the two. A new list is built on each call, so the view refreshes
            // after every save.
            SchemasLV.ItemsSource = Reader.GetFASchemas().Cast<PrioAccSchema>().Concat(Reader.GetMAGSchemas()).ToList();
        }

        private void AddFASchema_Click(object sender, RoutedEventArgs e)
        {
            OpenSchema(JPKType.FA, null);
        }

        private void AddMAGSchema_Click(object sender, RoutedEventArgs e)
        {
            OpenSchema(JPKType.MAG, null);
        }

        private void EditSchema_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the click does nothing. The schema's own JPKType decides
            // between FA and MAG editing.
            if (SchemasLV.SelectedItem is PrioAccSchema schema)
                OpenSchema(schema.JPKType, schema);
        }

        /// <summary>
        /// Nowy schemat jest dopisywany, zmieniony zastępuje origin w pliku ustawień firmy.
        /// </summary>
        private void OpenSchema(JPKType jpk, PrioAccSchema origin)
        {
            SchemaDetailsWindow window = new SchemaDetailsWindow(this, jpk, origin);
            // The handler runs on each save from the details window and reloads the list, so the
            // list shows the file's new state.
            window.SaveSchemaEvent += schema =>
            {
                if (origin == null)
                    Reader.Add(schema);
                else
                    Reader.Edit(origin, schema);
                LoadSchemas();
            };
            window.ShowDialog();
        }

        /// <summary>
        /// Domyślne typy dokumentów zapisywane są tylko w komplecie; brakujące pola są wskazywane.
        /// </summary>
        private bool SaveDocSettings()
        {
            // All tabs are checked before anything is written, so one invalid tab leaves every
            // document setting unsaved.
            DefTypeOptionConfig invalid = DocConfigs.Keys.FirstOrDefault(c => !c.IsValid());
            if (invalid != null)
            {
                // Validate returns the controls that lack values; their borders turn red.
                foreach (Control control in invalid.Validate())
                    control.BorderBrush = Brushes.Red;
                SettingsTC.SelectedItem = DocumentsTab;
                // The sub-tab is chosen by the invalid config's position among the keys, matching
                // the order in which the tabs were added.
                DocSettingsTC.SelectedIndex = DocConfigs.Keys.ToList().IndexOf(invalid);
                MessageWindow.Show("Uzupełnij typ dokumentu, rejestr VAT, okres VAT i treść dokumentu.");
                return false;
            }
            foreach (var config in DocConfigs)
            {
                // Save on the control comes before Reader.Edit of the settings object it was
                // initialized with.
                config.Key.Save();
                Reader.Edit(config.Value);
            }
            foreach (DocRowJPK row in MagRows)
                Reader.Edit(row.GetExportSettings());
            return true;
        }

        /// <summary>
        /// Loaded in LoadGeneral and kept until SaveGeneral, which changes this object and writes
        /// it back.
        /// </summary>
        private GeneralExportSettings General;

        private void LoadGeneral(List<Year> years)
        {
            General = Reader.GetGeneralExportSettings();
            YearCB.ItemsSource = years;
            YearCB.SelectedValue = General.YearID;
            DataWprowadzeniaDP.SelectedDate = General.DataWprowadzenia;
            // The ExportWg value is used as the combo box index, and SaveGeneral casts the index
            // back.
            ExportWgCB.SelectedIndex = (int)General.ExportWg;
            CheckedOnlyCB.IsChecked = General.CheckedOnly;
            AlwaysCreateKontCB.IsChecked = General.AlwaysCreateKont;
            ExportRejCB.IsChecked = General.ExportRej;
        }

        /// <summary>
        /// Rok obrotowy z listy lat firmy; bez wyboru zostaje zapisany.
        /// </summary>
        private void SaveGeneral()
        {
            if (YearCB.SelectedValue is int yearId)
                General.YearID = yearId;
            // If the date is cleared, the date loaded from the file is kept.
            General.DataWprowadzenia = DataWprowadzeniaDP.SelectedDate ?? General.DataWprowadzenia;
            General.ExportWg = (ExportWg)ExportWgCB.SelectedIndex;
            General.CheckedOnly = CheckedOnlyCB.IsChecked == true;
            General.AlwaysCreateKont = AlwaysCreateKontCB.IsChecked == true;
            General.ExportRej = ExportRejCB.IsChecked == true;
            Reader.Edit(General);
        }

        /// <summary>
        /// Labels for the VAT period columns of both KSeF grids.
        /// </summary>
        private static readonly Dictionary<OkresVatWg, string> OkresLabels = new Dictionary<OkresVatWg, string>
        {
            { OkresVatWg.DatyWplywu, "Daty wpływu" }, { OkresVatWg.DatyWystawienia, "Daty wystawienia" }, { OkresVatWg.DatyOperacji, "Daty operacji" },
        };

        private List<ApiExportSettings> KSeFDocs;

        /// <summary>
        /// Ustawienia faktur KSeF, po jednym wierszu na rodzaj faktury: typ dokumentu (skrót
        /// definicji), rejestr VAT (ID), okres VAT i treść, osobno dla sprzedaży i zakupu.
        /// </summary>
        private void LoadKSeFDocs(List<DefinicjaDokumentu> definitions, List<Rejestr> rejestry)
        {
            KSeFDocs = Reader.GetExportSettings();
            KSeFSellDefCol.ItemsSource = KSeFBuyDefCol.ItemsSource = definitions;
            KSeFSellRejCol.ItemsSource = KSeFBuyRejCol.ItemsSource = rejestry;
            KSeFSellOkresCol.ItemsSource = KSeFBuyOkresCol.ItemsSource = OkresLabels;
            // Te same ustawienia w obu siatkach, ale każda z własną listą (i własnym widokiem edycji).
            KSeFSellDG.ItemsSource = KSeFDocs;
            KSeFBuyDG.ItemsSource = KSeFDocs.ToList();
        }

        private void SaveKSeFDocs()
        {
            // Commits the rows still being edited in both grids. The grids hold the same
            // ApiExportSettings objects, so the loop over KSeFDocs writes changes made in either
            // grid.
            KSeFSellDG.CommitEdit(DataGridEditingUnit.Row, true);
            KSeFBuyDG.CommitEdit(DataGridEditingUnit.Row, true);
            foreach (ApiExportSettings settings in KSeFDocs)
                Reader.Edit(settings);
        }

        // Wiersz z pliku -> jego stan w pliku (Edit i Remove szukają elementu po tym stanie).
        private Dictionary<DocTypeSchema, DocTypeSchema> DocTypeOrigins;
        private ObservableCollection<DocTypeSchema> DocTypeSchemas;

        /// <summary>
        /// Schematy typów dokumentów obu operacji. Zmiany trafiają do pliku przy zapisie: usunięte
        /// przez Remove, zmienione przez Edit (po stanie z pliku), nowe przez Add.
        /// </summary>
        private void LoadDocTypeSchemas(List<DefinicjaDokumentu> definitions, List<Rejestr> rejestry)
        {
            // Keys are copies made by a round trip through XElement, and they are what the grid
            // edits. Values are the objects read from the file, used to find the stored entry.
            DocTypeOrigins = Reader.GetDocTypeSchemas(Operation.Sell).Concat(Reader.GetDocTypeSchemas(Operation.Buy)).ToDictionary(s => DocTypeSchema.FromXElement(s.ToXElement()));
            // The grid works on this collection; adding or removing rows never touches
            // DocTypeOrigins.
            DocTypeSchemas = new ObservableCollection<DocTypeSchema>(DocTypeOrigins.Keys);
            DocTypeOperationCol.ItemsSource = Enum.GetValues(typeof(Operation)).Cast<Operation>().ToDictionary(o => o, o => o.ToDescription());
            DocTypeKindCol.ItemsSource = Constants.DocTypes;
            DocTypeMagCol.ItemsSource = Constants.MagWewTypes;
            DocTypeDefCol.ItemsSource = DocTypeDefCorrCol.ItemsSource = definitions;
            DocTypeRejCol.ItemsSource = DocTypeRejCorrCol.ItemsSource = rejestry;
            // Schemat domyślny wskazują nazwy, których szuka SetSchemaBaseOnDocType.
            DocTypeSchemaCol.ItemsSource = DocTypeSchemaCorrCol.ItemsSource = Reader.GetFASchemas()
                .Select(s => s.IsDefault ? (s.Operation == Operation.Sell ? "Schemat domyślny-sprzedaż" : "Schemat domyślny-zakup") : s.Name).ToList();
            DocTypeSchemasDG.ItemsSource = DocTypeSchemas;
        }

        private void AddDocTypeSchema_Click(object sender, RoutedEventArgs e)
        {
            // A new row has no origin entry, so SaveDocTypeSchemas adds it to the file.
            DocTypeSchemas.Add(new DocTypeSchema());
        }

        private void RemoveDocTypeSchema_Click(object sender, RoutedEventArgs e)
        {
            if (DocTypeSchemasDG.SelectedItem is DocTypeSchema schema)
                DocTypeSchemas.Remove(schema);
        }

        private void SaveDocTypeSchemas()
        {
            // Commits the row being edited so its last cell change reaches the schema before the
            // comparison.
            DocTypeSchemasDG.CommitEdit(DataGridEditingUnit.Row, true);
            foreach (var row in DocTypeOrigins)
            {
                // Example: three rows loaded, one removed and one added in the grid. The two kept
                // rows are edited, the removed one is removed from the file, and the new row is
                // added by the next loop.
                if (DocTypeSchemas.Contains(row.Key))
                    Reader.Edit(row.Value, row.Key);
                else
                    Reader.Remove(row.Value);
            }
            foreach (DocTypeSchema schema in DocTypeSchemas.Where(s => !DocTypeOrigins.ContainsKey(s)))
                Reader.Add(schema);
        }

        /// <summary>
        /// File state of the two VAT schemas, passed to Reader.Edit as the entries to replace.
        /// </summary>
        private VATSchema SellVatOrigin;
        private VATSchema BuyVatOrigin;

        /// <summary>
        /// Kontrolki schematów VAT zmieniają wczytany schemat; stan z pliku zostaje do Edit.
        /// </summary>
        private void LoadVatSchemas()
        {
            SellVatOrigin = Reader.GetVATSchema(Operation.Sell);
            BuyVatOrigin = Reader.GetVATSchema(Operation.Buy);
            SellVatGB.SetContent(Reader.GetVATSchema(Operation.Sell));
            BuyVatGB.SetContent(Reader.GetVATSchema(Operation.Buy));
        }

        private void SaveVatSchemas()
        {
            Reader.Edit(SellVatOrigin, SellVatGB.GetSchema());
            Reader.Edit(BuyVatOrigin, (VATSchema)BuyVatGB.GetSchema());
        }

        private RateSettings Rate;

        private void LoadRate()
        {
            Rate = Reader.GetRateSettings();
            // Each rate enum is stored as a combo box index, and SaveRate casts the indexes back,
            // so the item order must follow the enum values.
            RateTableCB.SelectedIndex = (int)Rate.Table;
            RateValueFromCB.SelectedIndex = (int)Rate.ValueFrom;
            RateDateFromCB.SelectedIndex = (int)Rate.DateFrom;
        }

        private void SaveRate()
        {
            Rate.Table = (NBPTable)RateTableCB.SelectedIndex;
            Rate.ValueFrom = (NBPValueFrom)RateValueFromCB.SelectedIndex;
            Rate.DateFrom = (NBPDateFrom)RateDateFromCB.SelectedIndex;
            Reader.Edit(Rate);
        }

        private KontrahentBezNipSettings KontrahentBezNip;

        private void LoadKontrahentBezNip()
        {
            KontrahentBezNip = Reader.GetKontrahentBezNipSettings();
            UseKontrahentBezNipCB.IsChecked = KontrahentBezNip.UseKontrahentBezNip;
            ShowKontrahentBezNip();
        }

        private void ShowKontrahentBezNip()
        {
            Kontrahent kont = KontrahentBezNip.Kontrahent;
            // Example: Pozycja 12 shows the code, the name and "(pozycja 12)". A position of 0 or
            // less shows "nie wybrano".
            KontrahentBezNipTB.Text = kont.Pozycja > 0 ? $"{kont.Kod} {kont.Nazwa} (pozycja {kont.Pozycja})" : "nie wybrano";
        }

        /// <summary>
        /// Kontrahent z kartoteki Symfonii; eksport bierze jego pozycję.
        /// </summary>
        private void SelectKontrahentBezNip_Click(object sender, RoutedEventArgs e)
        {
            // With both flags set, the contractor window shows its choose and cancel buttons and a
            // search field.
            SymfoniaKontrahenciWindow window = new SymfoniaKontrahenciWindow(true, true) { Owner = this };
            window.ShowDialog();
            KontrahenciGridView view = (KontrahenciGridView)window.ContentControl.Content;
            // The contractor window writes "-1" into ContractorPoz when it is closed without
            // choosing. In that case, or when no row is selected, the current contractor stays.
            if (view.ContractorPoz.Content?.ToString() != "-1" && view.KontrahenciGrid.SelectedItem is Kontrahent kont)
            {
                KontrahentBezNip.Kontrahent = kont;
                ShowKontrahentBezNip();
            }
        }

        private void SaveKontrahentBezNip()
        {
            KontrahentBezNip.UseKontrahentBezNip = UseKontrahentBezNipCB.IsChecked == true;
            Reader.Edit(KontrahentBezNip);
        }

        private List<FieldDef> Fields;
        private List<string> FieldValues;

        private void LoadFields()
        {
            Fields = Reader.GetFieldSettings().Fields;
            // Snapshot of the values before editing; SaveFields compares against it by index.
            FieldValues = Fields.Select(f => f.Value).ToList();
            FieldsDG.ItemsSource = Fields;
        }

        /// <summary>
        /// Jeden znacznik JPK nie może zasilać dwóch pól tego samego pliku i operacji; zapisywane
        /// są tylko zmienione pola.
        /// </summary>
        private bool SaveFields()
        {
            FieldsDG.CommitEdit(DataGridEditingUnit.Row, true);
            // The first field that any field reports as its duplicate stops the save, and that
            // field is selected in the grid.
            FieldDef duplicate = Fields.FirstOrDefault(f => Fields.Any(o => o.IsDuplicateOf(f)));
            if (duplicate != null)
            {
                SettingsTC.SelectedItem = FieldsTab;
                FieldsDG.SelectedItem = duplicate;
                MessageWindow.Show($"Znacznik {duplicate.Value} jest przypisany do więcej niż jednego pola ({duplicate.JPKType}).");
                return false;
            }
            // Only Value is compared with the snapshot at the same index. Example: values A, B and
            // C are loaded and B is changed to D; only the second field is passed to Reader.Edit.
            Reader.Edit(Fields.Where((f, i) => f.Value != FieldValues[i]).ToList());
            return true;
        }

        /// <summary>
        /// Dostęp do fakturownia.pl i do serwera FTP AkceptujFaktury; hasło jest odczytywane odszyfrowane.
        /// </summary>
        private void LoadAccessSettings()
        {
            FakturowniaApiSettings fakturownia = Reader.GetFakturowniaApiSettings();
            BusinessNameTB.Text = fakturownia.BusinessName;
            ApiKeyTB.Text = fakturownia.ApiKey;
            AkceptujfakturySettings akceptuj = Reader.GetAkceptujfakturySettings();
            FtpDomainTB.Text = akceptuj.FtpDomain;
            FtpLoginTB.Text = akceptuj.Login;
            FtpPasswordPB.Password = akceptuj.Password;
            FtpNipTB.Text = akceptuj.FtpNip;
        }

        /// <summary>
        /// Wpisy obu serwisów są w pliku ustawień każdej firmy (XMLFilesHandler), więc są zmieniane,
        /// nie dopisywane; hasło szyfruje AkceptujfakturySettings przy zapisie.
        /// </summary>
        private void SaveAccessSettings()
        {
            Reader.Edit(new FakturowniaApiSettings { BusinessName = BusinessNameTB.Text, ApiKey = ApiKeyTB.Text });
            Reader.Edit(new AkceptujfakturySettings { FtpDomain = FtpDomainTB.Text, Login = FtpLoginTB.Text, Password = FtpPasswordPB.Password, FtpNip = FtpNipTB.Text });
        }

        private KSeFAuthorizationType SelectedAuthType => (KSeFAuthorizationType)AuthTypeCB.SelectedIndex;

        /// <summary>
        /// The token module, unless certificate authentication is chosen. It is used both for the
        /// connection check and for the final save.
        /// </summary>
        private IAuthConfigModule SelectedModule => SelectedAuthType == KSeFAuthorizationType.Certificate ? (IAuthConfigModule)CertificateConfiguration : TokenConfiguration;

        public SerwerKsefType GetSelectedServer()
        {
            return (SerwerKsefType)ServerCB.SelectedItem;
        }

        /// <summary>
        /// Ustawienia certyfikatu można zapisać dopiero po jego zweryfikowaniu.
        /// </summary>
        public void HandleAccessibility(bool isSaved)
        {
            // Token authentication always enables Save; certificate authentication enables it only
            // when isSaved is true.
            SaveButton.IsEnabled = SelectedAuthType != KSeFAuthorizationType.Certificate || isSaved;
        }

        private void ServerCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns during construction, when the server is set before the modules exist.
            if (TokenConfiguration == null)
                return;
            TokenConfiguration.LoadData(GetSelectedServer());
            // Both modules reload for the new server, not only the visible one.
            CertificateConfiguration.LoadData(GetSelectedServer());
        }

        private void AuthTypeCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool certificate = SelectedAuthType == KSeFAuthorizationType.Certificate;
            TokenCC.Visibility = certificate ? Visibility.Collapsed : Visibility.Visible;
            CertificateCC.Visibility = certificate ? Visibility.Visible : Visibility.Collapsed;
            // Applies the Save button rule for the newly selected type, using the certificate
            // module's current state.
            HandleAccessibility(CertificateConfiguration.IsSaved);
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Document settings are validated first; if they fail, nothing is written.
            if (!SaveDocSettings())
                return;
            // Service access is written before the KSeF check, so it stays saved even when that
            // check ends the save.
            SaveAccessSettings();
            if (!SelectedModule.IsAbleToConnect())
            {
                MessageWindow.Show("Uzupełnij dane uwierzytelniania KSeF");
                return;
            }
            if (!SaveFields())
                return;
            // From here on no step can stop the save. Every group is written, and the chosen
            // module saves for the selected server last, just before the window closes.
            SaveGeneral();
            SaveKSeFDocs();
            SaveDocTypeSchemas();
            SaveVatSchemas();
            SaveRate();
            SaveKontrahentBezNip();
            SelectedModule.SaveChanges(GetSelectedServer());
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes without any Reader.Edit call.
            Close();
        }
    }
}
