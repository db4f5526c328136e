using System.Windows;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Wynik wysyłki faktur z fakturownia.pl z komunikatami Symfonii przy każdej fakturze.
    /// </summary>
    public partial class FakturowniaExportDetailsWindow : Window
    {
        public FakturowniaExportDetailsWindow(ExportResult result)
        {
            InitializeComponent();
            PodsumowanieTB.Text = $"Wysłano: {result.Succeeded}, błędów: {result.Failed}, duplikatów: {result.Duplicates}";
            DokumentyDG.ItemsSource = result.Faktury;
        }
    }
}
