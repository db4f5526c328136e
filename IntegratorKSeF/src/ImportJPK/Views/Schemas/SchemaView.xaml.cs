using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using System.Windows;
using System.Windows.Controls;

namespace ImportJPK.Views.Schemas
{
    /// <summary>
    /// Konta schematu księgowania: Wn i Ma, a dla FA także konto zagraniczne, VAT, podział brutto
    /// i księgowanie równoległe. Edycja idzie na kopii, więc przekazany schemat zostaje nietknięty.
    /// </summary>
    public partial class SchemaView : UserControl
    {
        private PrioAccSchema schema;

        /// <param name="readOnly">Same podgląd kont, bez edycji.</param>
        public SchemaView(PrioAccSchema schema, JPKType jpk, bool readOnly)
        {
            InitializeComponent();
            if (jpk == JPKType.MAG)
            {
                this.schema = schema == null ? new MAGSchema("", "", "", "", "", MAG.PZ) : new MAGSchema((MAGSchema)schema);
                WNZagrSP.Visibility = Visibility.Collapsed;
                VatSP.Visibility = Visibility.Collapsed;
                DivCB.Visibility = Visibility.Collapsed;
                ParallelSP.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.schema = new FASchema((FASchema)schema);
                AddParallelAccCheckBox.IsChecked = schema.ParallelAcc != null;
                Strona0TB.Text = schema.ParallelAcc?.Strona0;
                Strona1TB.Text = schema.ParallelAcc?.Strona1;
                Strona0CB.IsChecked = schema.ParallelAcc?.NewTransaction0 ?? false;
                Strona1CB.IsChecked = schema.ParallelAcc?.NewTransaction1 ?? false;
            }
            SchemaSP.DataContext = this.schema;
            SchemaSP.IsEnabled = !readOnly;
        }

        /// <summary>
        /// Schemat z kontami z widoku; księgowanie równoległe tylko, gdy zaznaczone.
        /// </summary>
        public PrioAccSchema GetSchema()
        {
            if (schema is FASchema)
            {
                schema.ParallelAcc = AddParallelAccCheckBox.IsChecked == true ? new ParallelAcc
                {
                    Strona0 = Strona0TB.Text,
                    Strona1 = Strona1TB.Text,
                    NewTransaction0 = Strona0CB.IsChecked == true,
                    NewTransaction1 = Strona1CB.IsChecked == true
                } : null;
            }
            return schema;
        }
    }
}
