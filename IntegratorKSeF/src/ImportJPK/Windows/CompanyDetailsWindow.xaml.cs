/*
 * Lets the user create or edit a company entry that points at a SQL Server database. A null
 * company puts the window in add mode, while any other company prefills the form and saving edits
 * that entry. Server and database lists load on a background task, and picking a database fills in
 * the name, shortcut and user list from it. Changing the server clears the database list, which in
 * turn clears those fields. On confirm, a new Company is built from the form, stored through
 * XMLReader and passed to CompanyChangedEvent subscribers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ImportJPK.DataModels.User;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.Tools;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Interaction logic for CompanyDetailsWindow.xaml
    /// </summary>
    public partial class CompanyDetailsWindow : Window
    {
        /// <summary>
        /// The entry being edited, or null when a new company is being added.
        /// </summary>
        Company Company { get; set; }

        public delegate void CompanyChanged(Company company);
        public event CompanyChanged CompanyChangedEvent;
        public CompanyDetailsWindow(Window owner, Company company)
        {
            Company = company;

            this.Owner = owner;
            InitializeComponent();

            if (Company != null)
            {
                CompanyDetailsGrid.DataContext = Company;
                this.Title = "Edytuj dane firmy";
                ConfirmBtn.Content = "Zapisz";

                this.ServerComboBox.Text = Company.Server;
                this.DBComboBox.Text = Company.Database;
                this.UserComboBox.Text = Company.User;
                // ITG is shown with the enum "f" format, so the text matches the member name that
                // Enum.Parse reads back in ConfirmBtn_Click.
                this.ITGComboBox.Text = Company.ITG.ToString("f");

                SQLAuthCheckBox.IsChecked = Company.SQLAutho.SQLAuth;
                // Credentials are copied only when SQL authentication is on; otherwise the login
                // fields stay empty.
                if (Company.SQLAutho.SQLAuth)
                {
                    SQLUserNameTB.Text = Company.SQLAutho.UserName;
                    SQLPassTB.Password = Company.SQLAutho.Pass;
                }
            }
        }
        private void RefreshServers(List<string> servers)
        {
            this.ServerComboBox.ItemsSource = servers;
            this.ServerComboBox.IsDropDownOpen = true;
        }
        private void RefreshDBs(List<string> dbs)
        {
            this.DBComboBox.ItemsSource = dbs;
            this.DBComboBox.IsDropDownOpen = true;
        }
        /// <summary>
        /// Returns default credentials when the SQL authentication box is unchecked or null, and
        /// otherwise the typed user name and password.
        /// </summary>
        private SQLAuthorization GetSQLAutho()
        {
            SQLAuthorization autho = new SQLAuthorization();

            if (SQLAuthCheckBox.IsChecked.GetValueOrDefault())
            {
                autho = new SQLAuthorization(SQLUserNameTB.Text, SQLPassTB.Password);
            }

            return autho;
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            // ITGComboBox.Text must name an ITG member, because Enum.Parse throws on any other
            // text. The object that is saved and published is this new instance, not the one
            // passed to the constructor.
            Company company = new Company
            {
                Name = NameTextBox.Text,
                Shortcut = ShortcutTextBox.Text,
                Server = ServerComboBox.Text,
                Database = DBComboBox.Text,
                User = UserComboBox.Text,
                ITG = (ITG)Enum.Parse(typeof(ITG), ITGComboBox.Text),
                SQLAutho = GetSQLAutho(),
            };

            if (Company == null)
            {
                XMLReader.Add(company);
            }
            else
            {
                XMLReader.Edit(company, Company);
            }

            CompanyChangedEvent.Invoke(company);
            this.Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //Wyszukaj serwery
        private async void ServersRefreshIcon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            List<string> servers = new List<string>();

            (sender as FontAwesome.WPF.ImageAwesome).Spin = true;
            await Task.Factory.StartNew(() => servers = SQLHandler.GetServers());
            RefreshServers(servers);
            (sender as FontAwesome.WPF.ImageAwesome).Spin = false;
        }

        //Wyszukaj bazy danych
        private async void DBRefreshIcon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The server and credentials are read here on the UI thread, because the background
            // task must not touch WPF controls.
            List<string> dbs = new List<string>();
            string server = ServerComboBox.Text;
            SQLAuthorization autho = GetSQLAutho();

            (sender as FontAwesome.WPF.ImageAwesome).Spin = true;
            await Task.Factory.StartNew(() => dbs = SQLHandler.GetDatabases(server, autho));
            RefreshDBs(dbs);
            (sender as FontAwesome.WPF.ImageAwesome).Spin = false;
        }

        //Sprawdz nazwe i skrót firmy
        private void DBComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string server = ServerComboBox.Text;
            string database = null;

            if (e.AddedItems.Count > 0)
            {
                database = e.AddedItems[0].ToString();
            }

            if (server != null && database != null)
            {
                // Each lookup queries the chosen database with freshly built credentials, and
                // "Admin" is then preselected as the user.
                NameTextBox.Text = SQLHandler.GetCompanyName(server, database, GetSQLAutho());

                ShortcutTextBox.Text = SQLHandler.GetCompanyShortcut(server, database, GetSQLAutho());
                //Uzytkownicy
                UserComboBox.ItemsSource = SQLHandler.GetUsers(server, database, GetSQLAutho()); ;
                UserComboBox.Text = "Admin";
            }
            else
            {
                NameTextBox.Text = "";
                ShortcutTextBox.Text = "";
                UserComboBox.ItemsSource = "";
                UserComboBox.Text = "";
            }
        }

        private void ServerComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the source and index raises DBComboBox_SelectionChanged with no added item.
            // That empties the name, shortcut and user fields, so they keep no values from the
            // previous server.
            DBComboBox.ItemsSource = null;
            DBComboBox.SelectedIndex = -1;
        }
    }
}
