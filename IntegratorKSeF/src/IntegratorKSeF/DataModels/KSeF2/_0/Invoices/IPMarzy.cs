/*
 * Holds sbyte Items alongside an ItemsChoiceType5 array named ItemsElementName.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IPMarzy
    {
        sbyte[] Items { get; set; }
        ItemsChoiceType5[] ItemsElementName { get; set; }
    }
}
