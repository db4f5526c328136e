/*
 * Holds untyped Items alongside an ItemsChoiceType4 array named ItemsElementName.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface INoweSrodkiTransportu
    {
        object[] Items { get; set; }
        ItemsChoiceType4[] ItemsElementName { get; set; }
    }
}
