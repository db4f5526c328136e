using System.Windows;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Wynik wysyłki faktur (lub, gdy magazyn, dokumentów magazynowych, które mają kontrahenta
    /// tylko jako tekst) z komunikatami Symfonii przy każdym dokumencie.
    /// </summary>
    public partial class JPKFAExportDetailsWindow : Window
    {
        public JPKFAExportDetailsWindow(ExportResult result, bool magazyn)
        {
            InitializeComponent();
            PodsumowanieTB.Text = $"Wysłano: {result.Succeeded}, błędów: {result.Failed}, duplikatów: {result.Duplicates}";
            if (magazyn) KontrahentColumn.Binding = new System.Windows.Data.Binding("Kontrahent");
            DokumentyDG.ItemsSource = result.Faktury;
        }
    }
}
