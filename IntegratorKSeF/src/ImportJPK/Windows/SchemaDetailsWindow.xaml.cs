/*
 * Lets the user create or edit a posting schema for either FA or MAG JPK documents. The
 * constructor sets the title, binds an existing schema to SchemaGrid, preselects the matching type
 * combo box and hosts a SchemaView in EditSchemaSP through SetSPContent. On confirm, GetSchema
 * builds a new schema object from the text boxes, the combo box and the hosted SchemaView. If that
 * schema passes VerifySelf, it goes to SaveSchemaEvent subscribers and the window closes. Picking
 * an FA document type rebuilds the SchemaView for the new operation.
 */
using System;

using DataModels = ImportJPK.DataModels;
using ImportJPK.Views.Schemas;
using System.Windows;
using ImportJPK.Tools;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Logika interakcji dla klasy SchemaDetailsWindow.xaml
    /// </summary>
    public partial class SchemaDetailsWindow : Window
    {
        public delegate void SaveSchema(DataModels.XMLDataModels.AccSchemas.PrioAccSchema schema);
        /// <summary>
        /// Raised only by ConfirmBtn_Click, after the built schema has passed verification.
        /// </summary>
        public event SaveSchema SaveSchemaEvent;
        /// <summary>
        /// Decides which schema kind is hosted, built and verified.
        /// </summary>
        private DataModels.Dokumenty_JPK.Dokumenty.JPKType JPKType { get; set; }
        #region Constructors
        /// <summary>
        /// Add mode: delegates with a null schema.
        /// </summary>
        public SchemaDetailsWindow(Window owner, DataModels.Dokumenty_JPK.Dokumenty.JPKType jpk) : this(owner, jpk, null){ }

        public SchemaDetailsWindow(Window owner, DataModels.Dokumenty_JPK.Dokumenty.JPKType jpk, DataModels.XMLDataModels.AccSchemas.PrioAccSchema schema)
        {
            InitializeComponent();
            JPKType = jpk;
            Owner = owner;
            // A new FA schema gets no editor here, so EditSchemaSP stays empty until a DocTypesCB
            // item is chosen. A new MAG schema gets an empty editor at once.
            if (schema == null)
            {
                Title = "Dodaj nowy schemat księgowania";
                if(jpk == DataModels.Dokumenty_JPK.Dokumenty.JPKType.MAG)
                {
                    SetSPContent(schema);
                }
            }
            else
            {
                Title = "Edytuj schemat księgowania";
                SchemaGrid.DataContext = schema;
                if (schema is DataModels.XMLDataModels.AccSchemas.FASchema)
                {
                    // Converts the operation to the text used by the combo box items, so the
                    // matching item is selected.
                    DocTypesCB.SelectedValue = OperationConverter.ToString((schema as DataModels.XMLDataModels.AccSchemas.FASchema).Operation);
                }
                if (schema is DataModels.XMLDataModels.AccSchemas.MAGSchema)
                {
                    // The "f" format gives the enum member name, which GetSchema parses back with
                    // Enum.Parse.
                    MAGTypeCB.SelectedValue = (schema as DataModels.XMLDataModels.AccSchemas.MAGSchema).MAG.ToString("f");
                }
                SetSPContent(schema);
            }
            // MAG schemas pick their type in MAGTypeCB, so DocTypesCB is hidden for them.
            if (jpk == DataModels.Dokumenty_JPK.Dokumenty.JPKType.MAG)
            {
                DocTypesCB.Visibility = Visibility.Collapsed;
                MAGTypeCB.Visibility = Visibility.Visible;
                Title += " MAG";
            }
            else
            {
                Title += " FA i Integracji";
            }
        }
        #endregion Constructors

        /// <summary>
        /// Replaces any previous editor. The as cast yields null for a null schema or the other
        /// kind, so SchemaView then receives null.
        /// </summary>
        private void SetSPContent(DataModels.XMLDataModels.AccSchemas.PrioAccSchema schema)
        {
            EditSchemaSP.Children.Clear();
            EditSchemaSP.Visibility = Visibility.Visible;
            if (JPKType == DataModels.Dokumenty_JPK.Dokumenty.JPKType.MAG)
            {
                EditSchemaSP.Children.Add(new SchemaView((schema as DataModels.XMLDataModels.AccSchemas.MAGSchema), DataModels.Dokumenty_JPK.Dokumenty.JPKType.MAG, false));
                // The DocTypesCB selection handler returns early for MAG, so this does not rebuild
                // the editor again.
                DocTypesCB.SelectedIndex = 0;
            }
            else
            {
                EditSchemaSP.Children.Add(new SchemaView((schema as DataModels.XMLDataModels.AccSchemas.FASchema), DataModels.Dokumenty_JPK.Dokumenty.JPKType.FA, false));
            }
            // For default schemas the name, both ph text boxes and both type selectors are locked.
            if (schema != null && schema.IsDefault == true)
            {
                NameTB.IsEnabled = false;
                ph1TB.IsEnabled = false;
                ph2TB.IsEnabled = false;
                DocTypesCB.IsEnabled = false;
                MAGTypeCB.IsEnabled = false;
            }
        }
       
        /// <summary>
        /// Builds a new schema instance on every call rather than returning the bound one. Returns
        /// null while EditSchemaSP is empty.
        /// </summary>
        public DataModels.XMLDataModels.AccSchemas.PrioAccSchema GetSchema()
        {
            if (EditSchemaSP.Children.Count > 0)
            {
                // Only FA and MAG (with a chosen type) produce a schema. Anything else falls through
                // and returns null.
                if (JPKType == DataModels.Dokumenty_JPK.Dokumenty.JPKType.FA)
                {
                    var edited = (EditSchemaSP.Children[0] as SchemaView).GetSchema() as DataModels.XMLDataModels.AccSchemas.FASchema;
                    // The operation comes from the currently shown DocTypesCB text, not from the
                    // edited schema.
                    return new DataModels.XMLDataModels.AccSchemas.FASchema(NameTB.Text, ph1TB.Text, ph2TB.Text, edited.WN, edited.WNZagr, edited.MA, edited.Vat, OperationConverter.ToOperation(DocTypesCB.Text), edited.Div, edited?.ParallelAcc);
                }
                if (JPKType == DataModels.Dokumenty_JPK.Dokumenty.JPKType.MAG && MAGTypeCB.SelectedValue != null)
                {
                    var edited = (EditSchemaSP.Children[0] as SchemaView).GetSchema() as DataModels.XMLDataModels.AccSchemas.MAGSchema;
                    // Missing editor values become empty strings. Without a MAGTypeCB selection no
                    // schema is built, so confirming shows the incomplete-data message.
                    return new DataModels.XMLDataModels.AccSchemas.MAGSchema(NameTB.Text, ph1TB.Text, ph2TB.Text, edited?.WN ?? "", edited?.MA ?? "", (DataModels.Dokumenty_JPK.Dokumenty.MAG)Enum.Parse(typeof(DataModels.Dokumenty_JPK.Dokumenty.MAG), MAGTypeCB.SelectedValue.ToString()));
                }
            }
            return null;
        }
        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            var schema = GetSchema();
            // A null schema, or a JPKType other than FA or MAG, leaves this false.
            var isValid = false;
            if (JPKType == DataModels.Dokumenty_JPK.Dokumenty.JPKType.FA)
            {
                isValid = (schema as DataModels.XMLDataModels.AccSchemas.FASchema)?.VerifySelf() ?? false;

            }
            else if (JPKType == DataModels.Dokumenty_JPK.Dokumenty.JPKType.MAG)
            {
                isValid = (schema as DataModels.XMLDataModels.AccSchemas.MAGSchema)?.VerifySelf() ?? false;
            }
            if (isValid)
            {
                // GetSchema runs again, so subscribers get a second freshly built instance, not
                // the one just verified.
                SaveSchemaEvent(GetSchema());
                Close();
            }
            else
            {
                MessageWindow.Show("Nie uzupełniono wszystkich danych schematu księgowania.");
            }
        }

        /// <summary>
        /// Keeps already entered values: it reads the current editor through GetSchema and only
        /// swaps the operation. If the editor is still empty, for example for a new schema, it
        /// starts from new FASchema(false, op). SetSPContent then rebuilds the editor.
        /// </summary>
        private void DocTypesCB_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0 && JPKType == DataModels.Dokumenty_JPK.Dokumenty.JPKType.FA)
            {
                var op = OperationConverter.ToOperation((e.AddedItems[0] as System.Windows.Controls.ComboBoxItem).Content.ToString());
                var schema = GetSchema() as DataModels.XMLDataModels.AccSchemas.FASchema;
                if (schema != null)
                {
                    schema.Operation = op;
                }
                else
                {
                    schema = new DataModels.XMLDataModels.AccSchemas.FASchema(false, op);
                }
                SetSPContent(schema);
            }
        }

        /// <summary>
        /// Closes without raising SaveSchemaEvent, so edits are discarded.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
