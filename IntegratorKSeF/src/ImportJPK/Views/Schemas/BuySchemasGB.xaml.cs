/*
 * Puts an AccSchema into a grid's data context so the XAML bindings edit it in place; GetSchema
 * then hands back that same object.
 */
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using System.Windows.Controls;

namespace ImportJPK.Views.Schemas
{
    /// <summary>
    /// Logika interakcji dla klasy BuySchemasGB.xaml
    /// </summary>
    public partial class BuySchemasGB : UserControl
    {
        public BuySchemasGB()
        {
            InitializeComponent();
        }

        public BuySchemasGB(AccSchema schema) : this()
        {
            SetContent(schema);
        }

        /// <summary>
        /// The as cast yields null if no context was set or it holds something other than an
        /// AccSchema.
        /// </summary>
        public AccSchema GetSchema()
        {
            return SchemaGrid.DataContext as AccSchema;
        }

        public void SetContent(AccSchema schema)
        {
            SchemaGrid.DataContext = schema;
        }
    }
}
