using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.Tools;
using ImportJPK.Windows;
using System.Windows;

namespace ImportJPK
{
    /// <summary>
    /// Logika interakcji dla klasy MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public static string SessionToken { get; set; }

        public MainWindow()
        {
            InitializeComponent();
            XMLFilesHandler.CreateCompaniesFile();
            LoadCompanies();
        }

        private void LoadCompanies()
        {
            CompaniesLB.ItemsSource = XMLReader.GetCompanies();
        }

        private void AddCompany_Click(object sender, RoutedEventArgs e)
        {
            OpenCompanyDetails(null);
        }

        private void EditCompany_Click(object sender, RoutedEventArgs e)
        {
            if (CompaniesLB.SelectedItem is Company company)
                OpenCompanyDetails(company);
        }

        private void OpenCompanyDetails(Company company)
        {
            CompanyDetailsWindow window = new CompanyDetailsWindow(this, company);
            window.CompanyChangedEvent += LoadCompanies;
            window.ShowDialog();
        }

        private void About_Click(object sender, RoutedEventArgs e)
        {
            new AboutWindow(this).ShowDialog();
        }

        private void NewVersion_Click(object sender, RoutedEventArgs e)
        {
            new NewVersionAvailableWindow { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Hands the invoices downloaded from KSeF on to the user view shown in the window.
        /// </summary>
        public void KSeFApiGetFaktury2(System.DateTime? startDate, System.DateTime? endDate, System.Collections.Generic.List<IntegratorKSeF.DataModels.KSeF2._0.Invoices.Faktura_KSeF> factureList, DataModels.XMLDataModels.AccSchemas.Operation operation)
            => ((dynamic)UserViewCC.Content).KSeFApiGetFaktury2(startDate, endDate, factureList, operation);
    }
}
