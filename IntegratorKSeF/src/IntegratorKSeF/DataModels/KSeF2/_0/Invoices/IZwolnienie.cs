/*
 * Holds untyped Items alongside an ItemsChoiceType2 array named ItemsElementName.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IZwolnienie
    {
        object[] Items { get; set; }
        ItemsChoiceType2[] ItemsElementName { get; set; }
    }
}
