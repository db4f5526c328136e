/*
 * Opens a window that lists every function of one licence, binding the license database's list for
 * that licence number to the Licences control at construction.
 */
using MonitorLicencji.Models;
using System.Collections.Generic;
using System.Windows;

namespace IntegratorKSeF.Windows
{
    public partial class AllLicenceFunctions : Window
    {
        public AllLicenceFunctions(LicenseDatabase database, string licNr = "F50-000001")
        {
            InitializeComponent();
            // Must follow InitializeComponent, since the Licences control exists only after the
            // XAML is loaded.
            InitTable(database, licNr);
        }

        private void InitTable(LicenseDatabase database, string licNr)
        {
            List<FunctionItem> functions = database.GetAllFunctions(licNr);
            Licences.ItemsSource = functions;
        }
    }
}
