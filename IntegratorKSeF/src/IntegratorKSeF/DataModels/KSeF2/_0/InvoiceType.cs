/*
 * Twelve invoice kinds from Vat to KorVatRr; Vat is the zero default value.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public enum InvoiceType
    {
        Vat,

        Zal,

        Kor,

        Roz,

        Upr,

        KorZal,

        KorRoz,

        VatPef,

        VatPefSp,

        KorPef,

        VatRr,

        KorVatRr
    }
}
