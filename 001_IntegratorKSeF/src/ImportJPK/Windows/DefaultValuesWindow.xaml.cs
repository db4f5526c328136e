using ImportJPK.DataModels;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using IntegratorKSeF.DataModels.KSeF2._0.Certificates;
using IntegratorKSeF.DataModels.XMLDataModels;
using IntegratorKSeF.Views;
using LandaTro.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Ustawienia firmy: serwer KSeF i sposób uwierzytelniania (token albo certyfikat).
    /// </summary>
    public partial class DefaultValuesWindow : Window, ICertificateAccasability
    {
        private readonly TokenConfiguration TokenConfiguration;
        private readonly CertificateConfiguration CertificateConfiguration;
        private readonly XMLReader Reader;
        private readonly Dictionary<DefTypeOptionConfig, ExportSettings> DocConfigs = new Dictionary<DefTypeOptionConfig, ExportSettings>();
        private readonly List<DocRowJPK> MagRows = new List<DocRowJPK>();

        public DefaultValuesWindow(string nip)
        {
            InitializeComponent();
            XMLReader reader = Reader = new XMLReader(nip);
            ServerCB.ItemsSource = Enum.GetValues(typeof(SerwerKsefType));
            ServerCB.SelectedItem = reader.GetSerwerKsefFromFile();
            AuthTypeCB.ItemsSource = Enum.GetValues(typeof(KSeFAuthorizationType)).Cast<KSeFAuthorizationType>().Select(a => a.ToDescription()).ToList();

            // Oba moduły są w oknie od początku, bo szukają w nim wybranego serwera.
            TokenConfiguration = new TokenConfiguration(nip, reader);
            CertificateConfiguration = new CertificateConfiguration(nip, reader);
            TokenCC.Content = TokenConfiguration;
            CertificateCC.Content = CertificateConfiguration;
            AuthTypeCB.SelectedIndex = (int)reader.GetKsefAuthTypeFromFile();
            // Konstruktor CertificateConfiguration nie wywołuje Init; robi to okno, gdy moduł jest już w nim.
            Loaded += (s, e) => CertificateConfiguration.Init();
            LoadAccessSettings();
        }

        /// <summary>
        /// Ustawienia z domyślnymi typami dokumentów, rejestrami i schematami księgowania: definicje
        /// dokumentów roku yearId i rejestry VAT z bazy firmy.
        /// </summary>
        public DefaultValuesWindow(string nip, FKUserData data, int yearId) : this(nip)
        {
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
                DocRowJPK row = new DocRowJPK(settings, data.Definicje.Find(d => d.Year.ID == yearId)?.Definitions);
                MagRows.Add(row);
                MagDocsSP.Children.Add(row);
            }
            LoadSchemas();
        }

        private static readonly Dictionary<FType, string> DocHeaders = new Dictionary<FType, string>
        {
            { FType.FAS, "JPK_FA sprzedaż" }, { FType.FAZ, "JPK_FA zakup" }, { FType.V7S, "JPK_V7 sprzedaż" }, { FType.V7Z, "JPK_V7 zakup" },
        };

        private void LoadSchemas()
        {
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
            if (SchemasLV.SelectedItem is PrioAccSchema schema)
                OpenSchema(schema.JPKType, schema);
        }

        /// <summary>
        /// Nowy schemat jest dopisywany, zmieniony zastępuje origin w pliku ustawień firmy.
        /// </summary>
        private void OpenSchema(JPKType jpk, PrioAccSchema origin)
        {
            SchemaDetailsWindow window = new SchemaDetailsWindow(this, jpk, origin);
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
            DefTypeOptionConfig invalid = DocConfigs.Keys.FirstOrDefault(c => !c.IsValid());
            if (invalid != null)
            {
                foreach (Control control in invalid.Validate())
                    control.BorderBrush = Brushes.Red;
                SettingsTC.SelectedItem = DocumentsTab;
                DocSettingsTC.SelectedIndex = DocConfigs.Keys.ToList().IndexOf(invalid);
                MessageWindow.Show("Uzupełnij typ dokumentu, rejestr VAT, okres VAT i treść dokumentu.");
                return false;
            }
            foreach (var config in DocConfigs)
            {
                config.Key.Save();
                Reader.Edit(config.Value);
            }
            foreach (DocRowJPK row in MagRows)
                Reader.Edit(row.GetExportSettings());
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

        private IAuthConfigModule SelectedModule => SelectedAuthType == KSeFAuthorizationType.Certificate ? (IAuthConfigModule)CertificateConfiguration : TokenConfiguration;

        public SerwerKsefType GetSelectedServer()
        {
            return (SerwerKsefType)ServerCB.SelectedItem;
        }

        /// <summary>
        /// Ustawienia certyfikatu można zapisać dopiero po jego zweryfikowaniu.
        /// </summary>
        public void HandleAccasability(bool isSaved)
        {
            SaveButton.IsEnabled = SelectedAuthType != KSeFAuthorizationType.Certificate || isSaved;
        }

        private void ServerCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TokenConfiguration == null)
                return;
            TokenConfiguration.LoadData(GetSelectedServer());
            CertificateConfiguration.LoadData(GetSelectedServer());
        }

        private void AuthTypeCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool certificate = SelectedAuthType == KSeFAuthorizationType.Certificate;
            TokenCC.Visibility = certificate ? Visibility.Collapsed : Visibility.Visible;
            CertificateCC.Visibility = certificate ? Visibility.Visible : Visibility.Collapsed;
            HandleAccasability(CertificateConfiguration.IsSaved);
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if (!SaveDocSettings())
                return;
            SaveAccessSettings();
            if (!SelectedModule.IsAbleToConnect())
            {
                MessageWindow.Show("Uzupełnij dane uwierzytelniania KSeF");
                return;
            }
            SelectedModule.SaveChanges(GetSelectedServer());
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
