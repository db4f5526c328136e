using ImportJPK.DataModels;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.Tools;
using IntegratorKSeF.DataModels.KSeF2._0.Certificates;
using IntegratorKSeF.Views;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Ustawienia firmy: serwer KSeF i sposób uwierzytelniania (token albo certyfikat).
    /// </summary>
    public partial class DefaultValuesWindow : Window, ICertificateAccasability
    {
        private readonly TokenConfiguration TokenConfiguration;
        private readonly CertificateConfiguration CertificateConfiguration;

        public DefaultValuesWindow(string nip)
        {
            InitializeComponent();
            XMLReader reader = new XMLReader(nip);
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
