/*
 * Shows one licence's data for registration or inspection, bound through the DataContext of
 * EditLicenceGrid. The constructor's mode number chooses between an editable form with a create
 * button (any mode other than 1, 2 or 3) and read-only views. Create validates the bound licence
 * and marks faulty fields red. Refresh reloads the licence from LicenseDatabase by its LicSymf,
 * and other buttons open the licence-change and function-list dialogs.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MonitorLicencji.Models;
using System.Diagnostics;
using IntegratorKSeF.Windows;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Logika interakcji dla klasy RegisterNewLicence.xaml
    /// </summary>
    public partial class RegisterNewlicence : Window
    {
        /// <summary>
        /// Set only when validation passes, just before closing. Because it is public, whoever
        /// opened the window can read it after the window closes.
        /// </summary>
        public bool hasChanged { get; set; } = false;
        private LicenseDatabase Database { get; set; }
        private Licence Licence { get; set; }

        int type;
        public RegisterNewlicence(Licence licence, int registernew )
        {
            InitializeComponent();
            Licence = licence;
            EditLicenceGrid.DataContext = Licence;
            type = registernew;
            // A cancelled licence gets a red header here. The mode branches below replace the text
            // only when LicCancelled is false, so this header is kept.
            if(licence.LicCancelled == true) {
                WindowHeader.Content = "Rezygnacja";
                WindowHeader.Foreground = new SolidColorBrush(Colors.Red);
            }
            if (type==1 || type == 2 || type == 3)
            {
                // Drops the first two characters of each label's text, so every label must have at
                // least two characters or Substring throws.
                NipLab.Content = NipLab.Content.ToString().Substring(2);
                FirLab.Content = FirLab.Content.ToString().Substring(2);
                EmailLab.Content = EmailLab.Content.ToString().Substring(2);
                ImieLab.Content =  ImieLab.Content.ToString().Substring(2);
                TelLab.Content = TelLab.Content.ToString().Substring(2);
                CreateButt.Visibility = Visibility.Hidden;
                MandatoryInfo.Visibility = Visibility.Hidden;
                Gr6.IsEnabled = false;
                DeleteButt.Content = "Zamknij";
                emailT.IsReadOnly = true;
                Firma.IsReadOnly = true;
                NIP.IsReadOnly = true;
                ImieT.IsReadOnly = true;
                telT.IsReadOnly = true;
            }

            // Mode 3 takes the same branch as mode 1. Mode 2 turns the header red and shows its
            // own refresh and link buttons.
            if (type == 1 || type == 3)
            {
                RefreshLicButt.Visibility = Visibility.Visible;
                if (Licence.LicCancelled == false)WindowHeader.Content = "Informacje o licencjonowaniu produktu";
                Changelicence.Visibility = Visibility.Visible;
            }
            else if (type == 2)
            {
                if (Licence.LicCancelled == false) WindowHeader.Content = "Licencja utraciła ważność lub jest nieaktywna";
                WindowHeader.Foreground = Brushes.Red;
                RefreshLicButt2.Visibility = Visibility.Visible;
                GoToUrlButt.Visibility = Visibility.Visible;
            }
        }

        private void CreateButt_Click(object sender, RoutedEventArgs e)
        {
            // Highlights from a previous attempt are cleared first, so only the fields that fail
            // this check end up red.
            emailT.ClearValue(Border.BorderBrushProperty);
            NIP.ClearValue(Border.BorderBrushProperty);
            telT.ClearValue(Border.BorderBrushProperty);
            ImieT.ClearValue(Border.BorderBrushProperty);
            Firma.ClearValue(Border.BorderBrushProperty);
            // The returned array is read as flags, and any 1 blocks saving. Index 0 marks empty
            // required fields, while indexes 1, 2 and 3 mark email, NIP and phone, so at least
            // four entries are needed. For example, {0,1,0,0} paints only the email box red and
            // leaves the window open.
            byte[] result = (EditLicenceGrid.DataContext as Licence).CheckValidation();
            if (result.Where(x => x == 1).Count() == 0)
            {
                hasChanged = true;
                // Close does not end the method, but with no flag set the checks below change
                // nothing.
                Close();
            }
            if (result[0] == 1)
            {
                if (emailT.Text == "") emailT.BorderBrush = Brushes.Red;
                if (NIP.Text == "") NIP.BorderBrush = Brushes.Red;
                if (telT.Text == "") telT.BorderBrush = Brushes.Red;
                if (ImieT.Text == "") ImieT.BorderBrush = Brushes.Red;
                if (Firma.Text == "") Firma.BorderBrush = Brushes.Red;
            }

            if (result[1] == 1)
            {
                emailT.BorderBrush = Brushes.Red;
            }

            if (result[2] == 1)
            {
                NIP.BorderBrush = Brushes.Red;
            }
            if (result[3] == 1)
            {
                telT.BorderBrush = Brushes.Red;
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e) => Close();

        private void RefreshButt_Click(object sender, RoutedEventArgs e)
        {
            // Each refresh creates and opens a new LicenseDatabase and overwrites Database.
            Database = new LicenseDatabase();
            Database.OpenConnection();
            // The Licence property gets the fetched licence too, so ChangeLicClick and
            // ShowAllFunctions use it.
            Licence = Database.GetLicence((EditLicenceGrid.DataContext as Licence).LicSymf);
            EditLicenceGrid.DataContext = Licence;
        }
        private void GotToUrl(object sender, RoutedEventArgs e)
        {
            // Opens the ProgramUrl of the licence currently bound, which may be one fetched by
            // RefreshButt_Click.
            Process.Start(new ProcessStartInfo((EditLicenceGrid.DataContext as Licence).ProgramUrl)); 
        }


        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var ch = sender as CheckBox;
            // WPF toggles IsChecked before raising Click, so inverting it here restores the old
            // state and the box does not change on a click.
            ch.IsChecked = !(sender as CheckBox).IsChecked;
        }


        private void ChangeLicClick(object sender, RoutedEventArgs e)
        {
            LicReminder wnd = new LicReminder(Licence, true);
            wnd.ShowDialog();
            // Resetting to null first makes the bindings read the values again; assigning the same
            // Licence instance on its own would not refresh them.
            EditLicenceGrid.DataContext = null;
            EditLicenceGrid.DataContext = Licence;
        }

        private void ShowAllFunctions(object sender, RoutedEventArgs e)
        {
            // A new LicenseDatabase connection is opened on each click and passed to the dialog
            // together with the current licence's LicSymf.
            Database = new LicenseDatabase();
            Database.OpenConnection();
            AllLicenceFunctions wnd = new AllLicenceFunctions(Database, Licence.LicSymf);
            wnd.ShowDialog();
        }
    }
}
