/*
 * Asks whether to import all invoices from a loaded JPK file or only those within a date range.
 * Both constructors show the file path, the count of filtered invoices against the header count,
 * and the filtered invoices' gross total. LoadFiles then writes the choice into the shared
 * FKImportDateFilters settings and closes the window, so callers read the result from there after
 * the window is shown.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Others;
using static ImportJPK.DataModels.Dokumenty_JPK.Faktury.Faktura_FA;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Interaction logic for DateSelectionWindow.xaml
    /// </summary>
    public partial class DateSelectionWindow : Window
    {
        public double SumaBruttoFaktur { get; set; }

        public DateSelectionWindow(string path, JPK_FA fas)
        {
            InitializeComponent();

            this.Path.Text = path;
            this.DataContext = fas;

            StartDate.SelectedDate = DateTime.Now;
            EndDate.SelectedDate = DateTime.Now;

            AllFiles.IsChecked = true;

            // Shows filtered invoices against declared ones: 12 of 40 gives "12 / 40". The window
            // becomes the sum box's DataContext only after the loop, because SumaBruttoFaktur
            // raises no change notification.
            LiczbaFaktur.Text = fas.FakturyPrzefiltrowane.Count().ToString() + " / " + fas.Header.Count.ToString();
            foreach (var fak in fas.FakturyPrzefiltrowane)
            {
                SumaBruttoFaktur += fak.Brutto;
            }
            SumWartoscBrutto.DataContext = this;
            FKImportDateFilters.IsFirstFiltration = true;
        }
        public DateSelectionWindow(string path, JPK_V7M v7)
        {
            InitializeComponent();

            this.Path.Text = path;
            this.DataContext = v7;

            StartDate.SelectedDate = DateTime.Now;
            EndDate.SelectedDate = DateTime.Now;

            AllFiles.IsChecked = true;

            LiczbaFaktur.Text = v7.FakturyPrzefiltrowane.Count().ToString() + " / " + v7.Header.Count.ToString();
            foreach (var fak in v7.FakturyPrzefiltrowane)
            {
                SumaBruttoFaktur += fak.Brutto;
            }
            SumWartoscBrutto.DataContext = this;
            FKImportDateFilters.IsFirstFiltration = true;
        }

        private void LoadFiles(object sender, RoutedEventArgs e)
        {
            // With neither option checked, nothing is written and the window stays open. The date
            // range and the invoice date field are stored only for the filter option.
            if (AllFiles.IsChecked.Value)
            {
                FKImportDateFilters.LoadAllFiles = true;
                this.Close();
            }
            else if (FilterFiles.IsChecked.Value)
            {
                FKImportDateFilters.LoadAllFiles = false;
                FKImportDateFilters.StartDate = (DateTime)StartDate.SelectedDate;
                FKImportDateFilters.EndDate = (DateTime)EndDate.SelectedDate;
                FKImportDateFilters.GetFakturaDateBy = GetFakturaDateBy.SelectedValue.ToString();
                this.Close();
            }
        }

        private void FilterBtn_Checked(object sender, RoutedEventArgs e)
        {
            Filters.Visibility = Visibility.Visible;
        }

        private void AllFilesBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Hidden, unlike Collapsed, keeps the filter area's layout space, so the window does
            // not resize.
            Filters.Visibility = Visibility.Hidden;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the operating system open the URL with its default handler.
            var psi = new ProcessStartInfo
            {
                FileName = e.Uri.AbsoluteUri,
                UseShellExecute = true
            };
            Process.Start(psi);
            e.Handled = true;
        }
    }
}
