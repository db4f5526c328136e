/*
 * Shows licence details. One licence object is bound to the grid, and the monitor licence, when
 * given, supplies the document limit and the end date. The licence button raises
 * LoadLicenceFileEvent so a subscriber can load a licence file, then closes the window.
 */
using ImportJPK.DataModels.User;
using MonitorLicencji.Models;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;
using ImportJPK.Tools;

namespace ImportJPK.Windows
{
    public partial class LicenceWindow : Window
    {
        public delegate void LoadLicenceFile();
        public LicenceWindow(ImportJPK.DataModels.User.Licence licence, MonitorLicencji.Models.Licence licenceData)
        {
            InitializeComponent();
            SageLicenceGrid.DataContext = licence;
            if (licenceData != null) ContentInit(licenceData);
        }
        public event LoadLicenceFile LoadLicenceFileEvent;

        private void ContentInit(MonitorLicencji.Models.Licence data)
        {
            int limit = data.FunLimitDok;
            // A limit of 0 means no limit and is shown in bold as "bez limitu". A limit of 50
            // shows as "do 50 dokumentów".
            if (limit == 0)
            {
                LimitTB.Text = "bez limitu";
                LimitTB.FontWeight = FontWeights.Bold;
            }
            else
            {
                LimitTB.Text = $"do {limit} dokumentów";
            }
            EndDateTB.DataContext = data.DataLicEnd;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void LicenceButton_Click(object sender, RoutedEventArgs e)
        {
            // A handler must be subscribed before this button is clicked, because Invoke is called
            // directly on the event.
            LoadLicenceFileEvent.Invoke();
            Close();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the link's absolute URI with its default handler and marks the navigation as
            // handled, so the window does not navigate itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
