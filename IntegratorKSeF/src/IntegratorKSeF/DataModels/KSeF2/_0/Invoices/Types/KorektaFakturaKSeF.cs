/*
 * Maps a corrective invoice's FaWiersz rows into positions. A row with StanPrzed set is paired
 * with the row after it into one position whose value is the change in gross value. Other rows are
 * mapped as standard positions.
 */
using System.Collections.Generic;
using System.Linq;
using ImportJPK.DataModels.Dokumenty_JPK;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices.Types
{
    class KorektaFakturaKSeF : Faktura_KSeF
    {
        public SchemaFa3.FakturaFADaneFaKorygowanej[] DaneFaKorygowanej;

        public KorektaFakturaKSeF(SchemaFa3.Faktura Faktura) : base(Faktura)
        {
            DaneFaKorygowanej = Faktura.Fa.DaneFaKorygowanej;
        }

        protected override void MapPositions()
        {
            Pozycje = new List<Pozycja>();

            // Missing Fa or FaWiersz gives an empty list, so Pozycje ends up empty rather than
            // null.
            var wiersze = Faktura?.Fa?.FaWiersz?.ToList() ?? new List<SchemaFa3.FakturaFAFaWiersz>();
            
            for (int i = 0; i < wiersze.Count; i++)
            {
                var wiersz = wiersze.ElementAt(i);
                
                if (IsCorrectionStart(wiersz, wiersze, i))
                {
                    // KOREKTA: StanPrzed + nowa wartość
                    var pozycja = CreateCorrectionPosition(wiersz, wiersze.ElementAt(i + 1));
                    Pozycje.Add(pozycja);
                    // Together with the loop's own increment, this moves past the consumed "after"
                    // row. The next row is consumed whether or not it has StanPrzed set.
                    i++; // Skip drugi wpis korekty
                }
                else
                {
                    Pozycje.Add(CreateStandardPosition(wiersz));
                }
            }
        }

        private Pozycja CreateCorrectionPosition(SchemaFa3.FakturaFAFaWiersz before, SchemaFa3.FakturaFAFaWiersz after)
        {
            var beforeGross = GetGrossValue(before);
            var afterGross = GetGrossValue(after);
            // Example: a before row worth 123.00 gross and an after row worth 100.00 give a value
            // of -23.00. All other fields come from the after row.
            var korektaValue = afterGross - beforeGross;

            return new Pozycja(
                description: after.P_7,
                unit: GetUnit(after),
                quantity: GetQuantity(after),
                unitPrice: GetUnitPrice(after),
                value: korektaValue,
                invoiceVatRate: VatRate(after.P_12, after.P_12Specified),
                gtu: XmlEnumValue(after.GTU, after.GTUSpecified),
                isCorrectionPart: after.P_11ASpecified || after.P_9BSpecified
            );
        }

        /// <summary>
        /// A StanPrzed row in last place has no partner, so it falls back to a standard position.
        /// </summary>
        private bool IsCorrectionStart(SchemaFa3.FakturaFAFaWiersz current, List<SchemaFa3.FakturaFAFaWiersz> wiersze, int index)
        {
            // Wiersz z ustawionym StanPrzed + następny wiersz nowe wartości
            return current.StanPrzedSpecified && index + 1 < wiersze.Count;
        }
    }
}
