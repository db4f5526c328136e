/*
 * Maps an advance invoice's positions from its order rows (Zamowienie.ZamowienieWiersz) rather
 * than from FaWiersz. An empty unit becomes szt, a zero quantity becomes 1, and the value is the
 * net amount P_11NettoZ converted to double. A missing Fa or order gives an empty list, and no
 * position is marked as a correction part.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using System.Collections.Generic;
using System.Linq;
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    class ZaliczkaFakturaKSeF : Faktura_KSeF
    {
        public ZaliczkaFakturaKSeF(SchemaFa3.Faktura Faktura) : base(Faktura)
        {
        }

        protected override void MapPositions()
        {
            Pozycje = new List<Pozycja>();
            foreach (var item in Faktura.Fa?.Zamowienie?.ZamowienieWiersz ?? Enumerable.Empty<SchemaFa3.FakturaFAZamowienieZamowienieWiersz>())
            {
                Pozycje.Add(new Pozycja(
                    description: item.P_7Z,
                    unit: string.IsNullOrEmpty(item.P_8AZ) ? "szt" : item.P_8AZ,
                    quantity: item.P_8BZ == decimal.Zero ? "1" : item.P_8BZ.ToString(),
                    unitPrice: item.P_9AZ.ToString(),
                    value: (double)item.P_11NettoZ,
                    invoiceVatRate: VatRate(item.P_12Z, item.P_12ZSpecified),
                    gtu: XmlEnumValue(item.GTUZ, item.GTUZSpecified),
                    isCorrectionPart: false
                ));
            }
        }
    }
}
