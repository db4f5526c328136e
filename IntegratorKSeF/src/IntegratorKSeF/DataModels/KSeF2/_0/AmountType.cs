/*
 * Brutto, Netto or Vat; Brutto is the zero default value.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public enum AmountType
    {
        Brutto,

        Netto,

        Vat
    }
}
