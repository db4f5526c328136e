/*
 * Sets up one editable row for an export setting. An empty definition shortcut defaults to "DP",
 * and the settings object is bound as DataContext, so GetExportSettings returns that same edited
 * instance.
 */
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LandaTro.Views
{
    /// <summary>
    /// Interaction logic for DocRowJPK.xaml
    /// </summary>
    public partial class DocRowJPK : UserControl
    {
        public DocRowJPK(ExportSettings settings, List<DefinicjaDokumentu> definicje)
        {
            InitializeComponent();
            if (settings.DocDefShortcut == "")
                settings.DocDefShortcut = "DP";
            DocType.DataContext = settings;
            FacType.Text = settings.Type.ToString("f");

            // Disables the negative-values option for the PZ, PW and MMP types.
            if (!(settings.Type != FType.PZ && settings.Type != FType.PW) || settings.Type == FType.MMP)
                NegativeVals.IsEnabled = false;

            Definicje.ItemsSource = definicje;

            NegativeVals.Visibility = Visibility.Visible;
        }

        public ExportSettings GetExportSettings()
        {
            return DocType.DataContext as ExportSettings;
        }
    }
}
