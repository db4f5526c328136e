/*
 * Chooses the Faktura_KSeF subclass from the invoice's RodzajFaktury. KOR, KOR_ZAL and KOR_ROZ
 * produce a correction invoice, and ZAL produces an advance invoice. VAT and every other kind use
 * the base class. The base instance is built up front, so faktura.Fa must be non-null for every
 * kind.
 */
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices.Types;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices.Types
{
    class SubTypeInvoiceFactory
    {
        public static Faktura_KSeF CreateInvoiceFromType(SchemaFa3.Faktura faktura)
        {
            var baseInvoice = new Faktura_KSeF(faktura);

            switch (faktura.Fa.RodzajFaktury)
            {
                case SchemaFa3.TRodzajFaktury.VAT:
                    return baseInvoice;
                
                case SchemaFa3.TRodzajFaktury.KOR:
                case SchemaFa3.TRodzajFaktury.KOR_ZAL:
                case SchemaFa3.TRodzajFaktury.KOR_ROZ:
                    return new KorektaFakturaKSeF(faktura);
                
                case SchemaFa3.TRodzajFaktury.ZAL:
                    return new ZaliczkaFakturaKSeF(faktura);
                
                default:
                    return baseInvoice;
            }
        }
    }
}
