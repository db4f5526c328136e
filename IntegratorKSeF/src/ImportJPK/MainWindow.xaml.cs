/*
 * Drives the start window. It lists the companies, opens the selected one into an FKUserView on
 * login, and swaps between the company list and that view. While logged in, UserView is the state
 * that most menu handlers forward to. After logout it is null, so those handlers rely on their
 * menus being reachable only with a company open. ShowUserView sets menu availability from the
 * licence and clears the static KSeF SessionToken on each switch.
 */
using ImportJPK.DataModels.User;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using ImportJPK.Views;
using ImportJPK.Windows;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ImportJPK
{
    /// <summary>
    /// Logika interakcji dla klasy MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public static string SessionToken { get; set; }
        private FKUserView UserView { get; set; }

        public MainWindow()
        {
            InitializeComponent();
            // Runs before LoadCompanies, so the list is read only after CreateCompaniesFile.
            XMLFilesHandler.CreateCompaniesFile();
            LoadCompanies();
        }

        private void LoadCompanies()
        {
            CompaniesLB.ItemsSource = XMLReader.GetCompanies();
        }

        /// <summary>
        /// Widok użytkownika tylko po udanym połączeniu z bazą firmy; bez licencji (Licence == null)
        /// menu wczytywania i wysyłki zostają wyłączone.
        /// </summary>
        private void LogIn_Click(object sender, RoutedEventArgs e)
        {
            // With no company selected, the click does nothing.
            if (!(CompaniesLB.SelectedItem is Company company))
                return;
            try
            {
                UserView = new FKUserView(this, new FKUser(company));
            }
            catch (Exception ex)
            {
                MessageWindow.Show("Nie udało się otworzyć firmy " + company.Name + ".\n" + ex.Message);
                // A failed open leaves UserView unchanged and the company list shown.
                return;
            }
            // Rok obrotowy z ustawień eksportu firmy, a bez niego najnowszy, zapisany w ustawieniach,
            // bo wysyłka czyta rok z ustawień.
            GeneralExportSettings general = UserView.Reader.GetGeneralExportSettings();
            // Example: a saved YearID of 0 that matches no year makes CurrentYear the first listed
            // year, and the next step writes that ID back. With no years at all, CurrentYear stays
            // null and nothing is saved.
            UserView.CurrentYear = UserView.User.Data.Years.Find(y => y.ID == general.YearID) ?? UserView.User.Data.Years.FirstOrDefault();
            if (UserView.CurrentYear != null && UserView.CurrentYear.ID != general.YearID)
            {
                general.YearID = UserView.CurrentYear.ID;
                UserView.Reader.Edit(general);
            }
            // The view is shown before the licence warning, so the message appears over the opened
            // company.
            ShowUserView(true);
            if (UserView.Licence == null)
                MessageWindow.Show("Brak licencji", "Nie znaleziono ważnej licencji programu dla licencji Symfonii tej firmy.", MessageBoxButton.OK, Windows.MessageBoxImage.Warning);
        }

        private void ShowUserView(bool loggedIn)
        {
            UserViewCC.Content = loggedIn ? UserView : null;
            CompaniesGrid.Visibility = loggedIn ? Visibility.Collapsed : Visibility.Visible;
            SessionToken = null; // sesja KSeF należy do jednej firmy: nowa po zalogowaniu i wylogowaniu
            CompanyMI.IsEnabled = loggedIn;
            // Without a licence, the load and export menus stay disabled even while logged in.
            LoadMI.IsEnabled = ExportMI.IsEnabled = loggedIn && UserView.Licence != null;
            Title = loggedIn ? "Integrator KSeF - " + UserView.User.Company.Name : "Integrator KSeF";
        }

        private void LogOut_Click(object sender, RoutedEventArgs e)
        {
            // ShowUserView(false) does not read UserView, so clearing it first does not affect the
            // switch back.
            UserView.LogOut();
            UserView = null;
            ShowUserView(false);
        }

        private void FileLoad_Click(object sender, RoutedEventArgs e)
        {
            // The clicked menu item's Name is passed as the kind of file to load.
            UserView.FileLoad(((MenuItem)sender).Name);
        }

        private void KSeF_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag must hold an Operation, or the cast throws; the server and
            // authorization type come from the open company's reader.
            new KSeFApiConfigurationWindow(UserView.User.NIP, UserView.Reader.GetSerwerKsefFromFile(), (Operation)((MenuItem)sender).Tag, UserView.Reader.GetKsefAuthTypeFromFile()) { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Wywoływane przez KSeFApiConfigurationWindow (Owner) z pobranymi fakturami.
        /// </summary>
        public void KSeFApiGetFaktury2(DateTime? startDate, DateTime? endDate, List<Faktura_KSeF> factureList, Operation operation)
        {
            UserView.KSeFApiGetFaktury2(startDate, endDate, factureList, operation);
        }

        /// <summary>
        /// Wszystkie faktury z konta fakturownia.pl (bez zakresu dat).
        /// </summary>
        private void Fakturownia_Click(object sender, RoutedEventArgs e)
        {
            FakturowniaApiSettings settings = UserView.Reader.GetFakturowniaApiSettings();
            UserView.FakturowniaApiGetFaktury(settings.ApiKey, settings.BusinessName, null, null);
        }

        private void ExportMI_Click(object sender, RoutedEventArgs e)
        {
            UserView.ExportMIClicked();
        }

        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            // Okno zapisuje przez czytnik otwartego widoku, więc zmiany działają bez ponownego logowania.
            new DefaultValuesWindow(UserView.Reader, UserView.User, UserView.CurrentYear.ID) { Owner = this }.ShowDialog();
            // Re-reads the saved year after the dialog closes; a YearID that matches no year keeps
            // the current one.
            UserView.CurrentYear = UserView.User.Data.Years.Find(y => y.ID == UserView.Reader.GetGeneralExportSettings().YearID) ?? UserView.CurrentYear;
        }

        private void CompanyDetails_Click(object sender, RoutedEventArgs e)
        {
            OpenCompanyDetails(UserView.User.Company);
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
            // After a save, the list is reloaded and the open company's user gets the saved
            // company object, so later calls such as CompanyDetails_Click see the changes.
            window.CompanyChangedEvent += saved => { LoadCompanies(); if (UserView != null) UserView.User.Company = saved; };
            window.ShowDialog();
        }

        private void Licence_Click(object sender, RoutedEventArgs e)
        {
            UserView.LicenceButton_Click(sender, e);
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
