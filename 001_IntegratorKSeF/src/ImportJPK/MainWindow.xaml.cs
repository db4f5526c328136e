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
    }
}
