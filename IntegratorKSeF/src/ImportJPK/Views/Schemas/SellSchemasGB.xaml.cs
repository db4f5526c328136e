/*
 * Edits a VAT schema through grid bindings, except for the optional parallel-accounting part,
 * which SetContent copies into text boxes and check boxes and GetSchema rebuilds from them. A
 * checkbox decides whether the schema carries a ParallelAcc at all.
 */
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using System.Windows.Controls;
using System.Windows;

namespace ImportJPK.Views.Schemas
{
    /// <summary>
    /// Logika interakcji dla klasy SellSchemasGB.xaml
    /// </summary>
    public partial class SellSchemasGB : UserControl
    {
        public SellSchemasGB()
        {
            InitializeComponent();
        }

        public SellSchemasGB(AccSchema schema) : this()
        {
            SetContent(schema);
        }

        /// <summary>
        /// When the box is checked, a new ParallelAcc is built from the current control values;
        /// otherwise it is cleared. The object returned is the bound context itself.
        /// </summary>
        public VATSchema GetSchema()
        {
            VATSchema schema = SchemaGrid.DataContext as VATSchema;

            if(AddParallelAccCheckBox.IsChecked == true)
            {
                schema.ParallelAcc = new ParallelAcc
                {
                    Strona0 = Strona0TB.Text,
                    Strona1 = Strona1TB.Text,
                    NewTransaction0 = Strona0CB.IsChecked.Value,
                    NewTransaction1 = Strona1CB.IsChecked.Value
                };
            }
            else
            {
                schema.ParallelAcc = null;
            }

            return schema;
        }

        public void SetContent(AccSchema schema)
        {
            SchemaGrid.DataContext = schema;
            ParallelGrid.Visibility = Visibility.Visible;

            bool parallel = schema.ParallelAcc != null;
            this.AddParallelAccCheckBox.IsChecked = parallel;
            // Without a ParallelAcc the text boxes keep their earlier contents; GetSchema ignores
            // them while the box stays unchecked.
            if(parallel)
            {
                this.Strona0TB.Text = schema.ParallelAcc.Strona0;
                this.Strona1TB.Text = schema.ParallelAcc.Strona1;
                this.Strona0CB.IsChecked = schema.ParallelAcc.NewTransaction0;
                this.Strona1CB.IsChecked = schema.ParallelAcc.NewTransaction1;
            }
        
        }
    }
}
