/*
 * A WPF control that displays an AccSchema by setting it as SchemaGrid's DataContext and later
 * reads the same object back.
 */
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using System.Windows.Controls;

namespace ImportJPK.Views.Schemas
{
    public partial class MagSchemasGB : UserControl
    {
        public MagSchemasGB()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to this() so that SchemaGrid exists before it is used.
        /// </summary>
        public MagSchemasGB(AccSchema schema) : this()
        {
            SetContent(schema);
        }
        public AccSchema GetSchema()
        {
            // The "as" cast yields null when no AccSchema is set.
            return SchemaGrid.DataContext as AccSchema;
        }
        public void SetContent(AccSchema schema)
        {
            SchemaGrid.DataContext = schema;
        }
    }
}
