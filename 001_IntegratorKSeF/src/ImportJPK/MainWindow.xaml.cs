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
        }

        /// <summary>
        /// Hands the invoices downloaded from KSeF on to the user view shown in the window.
        /// </summary>
        public void KSeFApiGetFaktury2(System.DateTime? startDate, System.DateTime? endDate, System.Collections.Generic.List<IntegratorKSeF.DataModels.KSeF2._0.Invoices.Faktura_KSeF> factureList, DataModels.XMLDataModels.AccSchemas.Operation operation)
            => ((dynamic)UserViewCC.Content).KSeFApiGetFaktury2(startDate, endDate, factureList, operation);
    }
}
