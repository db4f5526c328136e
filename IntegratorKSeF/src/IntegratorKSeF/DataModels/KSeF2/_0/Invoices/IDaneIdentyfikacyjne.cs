/*
 * Pairs Items and ItemsElementName with a Nazwa string, all of them settable.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IDaneIdentyfikacyjne
    {
        IItems Items { get; set; }

        IItemsElementName ItemsElementName { get; set; }

        string Nazwa { get; set; }
    }
}
