/*
 * Maps a KSeF invoice read with the FA (2) schema types onto the accounting fields inherited from
 * Faktura_KSeF: totals, dates, currency rate, line positions, VAT entries and both contractors.
 * Each Map step overrides a base step. It reads Fa, Naglowek, Podmiot1, Podmiot2 or KSeFNr and
 * writes the inherited properties. Operation decides which party becomes the main contractor.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SchemaFa2
{
    /// <summary>
    /// Faktura FA (2) z KSeF jako dokument księgowy: MapToBaseInvoice wypełnia te same pola, co
    /// Faktura_KSeF.Map dla FA (3), ale z typów FA (2). Pole bazowe Faktura (FA (3)) zostaje puste.
    /// </summary>
    public partial class Faktura : Faktura_KSeF, IInvoiceMapper
    {
        /// <summary>
        /// Kolejność jak w Map: nagłówek tworzy Rate, pozycje są przed grupami VAT.
        /// </summary>
        public void MapToBaseInvoice()
        {
            MapHeader(); MapDates();
            MapRate(); MapPositions();
            // P_15 is also what becomes Brutto; when it is zero no VAT entries are built and
            // Zapisy is an empty list.
            if (Fa.P_15 != 0) MapVatGroups();
            else Zapisy = new List<Zapis>();
            MapContractors();
        }

        public override void MapHeader()
        {
            // Rodzaje faktur FA (2) i FA (3) mają tę samą kolejność (VAT=0 … KOR_ROZ=6).
            RodzajFaktury = (SchemaFa3.TRodzajFaktury)(int)Fa.RodzajFaktury;
            schemaVersion = Naglowek?.KodFormularza?.wersjaSchemy ?? "";
            Rate = new RatePresenter();
            Kod = Fa.P_2;
            FP = Fa.FPSpecified;
            Waluta = Fa.KodWaluty.ToString();

            DataWystawienia = Fa.P_1;
            // KSeFNr must be set here. Its second dash-separated part is read as yyyyMMdd, so
            // X-20240115-Y gives 15 January 2024. Without a dash the date is null, and a second
            // part that is no such date makes ParseExact throw.
            DataWystawieniaKSeF = KSeFNr.Split('-').Length > 1
                    ? DateTime.ParseExact(KSeFNr.Split('-')[1], "yyyyMMdd", null)
                    : (DateTime?)null;

            // Takes the first payment term, else the issue date P_1. A result that is null or
            // DateTime.MinValue becomes DataWystawienia plus 14 days.
            TerminPlatnosci = Fa.Platnosc?.TerminPlatnosci?.FirstOrDefault()?.Termin ?? Fa.P_1;
            if (TerminPlatnosci == null || TerminPlatnosci == DateTime.MinValue)
                TerminPlatnosci = DataWystawienia?.Add(new TimeSpan(14, 0, 0, 0));

            // Net sums every P_13 base, including the zero-rate, exempt and not-taxed ones.
            decimal netto = Fa.P_13_1 + Fa.P_13_2 + Fa.P_13_3 + Fa.P_13_4 + Fa.P_13_5 +
                            Fa.P_13_6_1 + Fa.P_13_6_2 + Fa.P_13_6_3 + Fa.P_13_7 + Fa.P_13_8 +
                            Fa.P_13_9 + Fa.P_13_10 + Fa.P_13_11;

            Netto = (double)netto;
            Brutto = (double)Fa.P_15;
        }

        protected override void MapDates()
        {
            // A period gives its end date P_6_Do, a single date is used as is, and any other Item
            // leaves DataOperacji unchanged.
            if (Fa.Item is FakturaFAOkresFa okres)
                DataOperacji = okres.P_6_Do;
            else if (Fa.Item is DateTime dt)
                DataOperacji = dt;
        }

        protected override void MapRate()
        {
            // A foreign currency takes the first non-zero of KursWalutyZ, KursWalutyZK and the
            // first line's KursWaluty; for example 0, 4.31, 4.30 gives 4.31. With none of them
            // set, the rate is 0.
            if (Fa.KodWaluty != TKodWaluty.PLN)
            {
                Rate.Value = Fa.KursWalutyZ != 0 ? (double)Fa.KursWalutyZ :
                             Fa.KursWalutyZK != 0 ? (double)Fa.KursWalutyZK :
                             (double)(Fa.FaWiersz?.FirstOrDefault()?.KursWaluty ?? 0);
            }
            else
            {
                Rate.Value = 1;
            }
        }

        protected override void MapPositions()
        {
            Pozycje = new List<Pozycja>();
            // A missing FaWiersz gives no positions. The unit defaults to szt and a zero P_8B
            // quantity to 1. The price is P_9B when non-zero, else P_9A. The value is P_11A if
            // present, else P_9B times the quantity (12.30 × 2 = 24.60), else P_11. The last
            // argument is true when the value came from P_11A or P_9B.
            foreach (var wiersz in Fa?.FaWiersz ?? Enumerable.Empty<FakturaFAFaWiersz>())
            {
                Pozycje.Add(new Pozycja(
                    wiersz.P_7,
                    string.IsNullOrEmpty(wiersz.P_8A) ? "szt" : wiersz.P_8A,
                    wiersz.P_8B == 0 ? "1" : wiersz.P_8B.ToString(),
                    wiersz.P_9B != 0 ? wiersz.P_9B.ToString() : wiersz.P_9A.ToString(),
                    wiersz.P_11ASpecified ? (double)wiersz.P_11A :
                    wiersz.P_9BSpecified ? (double)(wiersz.P_9B * (wiersz.P_8B == 0 ? 1 : wiersz.P_8B)) : (double)wiersz.P_11,
                    VatRate(wiersz.P_12, wiersz.P_12Specified),
                    XmlEnumValue(wiersz.GTU, wiersz.GTUSpecified),
                    wiersz.P_11ASpecified || wiersz.P_9BSpecified));
            }
        }

        protected override void MapVatGroups()
        {
            var zapisy = new List<Zapis>();
            // Joins the distinct GTU codes of the positions per VAT rate, keyed by NormalizeVat of
            // the rate. For example, GTU_06 and GTU_12 at one rate give GTU_06,GTU_12. Positions
            // without Zapis or GTU are skipped, and labels with no match get an empty string.
            var gtuDict = Pozycje.Where(p => p.Zapis != null && !string.IsNullOrEmpty(p.GTU)).GroupBy(p => p.Zapis.StawkaVAT)
                .ToDictionary(g => NormalizeVat(g.Key), g => string.Join(",", g.Select(x => x.GTU).Distinct()));
            Func<string, string> gtu = rate => gtuDict.ContainsKey(rate) ? gtuDict[rate] : "";

            // For the four rated groups the fifth argument is P_14_xW when it is specified, else
            // P_14_x; the other groups pass 0.
            AddVatGroup(zapisy, Fa.P_13_1, Fa.P_14_1, "23", Fa.P_14_1WSpecified ? Fa.P_14_1W : Fa.P_14_1, gtu("23"));
            AddVatGroup(zapisy, Fa.P_13_2, Fa.P_14_2, "8", Fa.P_14_2WSpecified ? Fa.P_14_2W : Fa.P_14_2, gtu("8"));
            AddVatGroup(zapisy, Fa.P_13_3, Fa.P_14_3, "5", Fa.P_14_3WSpecified ? Fa.P_14_3W : Fa.P_14_3, gtu("5"));
            AddVatGroup(zapisy, Fa.P_13_4, Fa.P_14_4, "4", Fa.P_14_4WSpecified ? Fa.P_14_4W : Fa.P_14_4, gtu("4"));
            AddVatGroup(zapisy, Fa.P_13_5, Fa.P_14_5, "OSS", 0, gtu("OSS"));
            AddVatGroup(zapisy, Fa.P_13_6_1, 0, "0", 0, gtu("0"));
            AddVatGroup(zapisy, Fa.P_13_6_2, 0, "WDT", 0, gtu("WDT"));
            AddVatGroup(zapisy, Fa.P_13_6_3, 0, "EXP", 0, gtu("EXP"));
            AddVatGroup(zapisy, Fa.P_13_7, 0, "zw", 0, gtu("zw"));
            AddVatGroup(zapisy, Fa.P_13_8, 0, "NP", 0, gtu("NP"));
            AddVatGroup(zapisy, Fa.P_13_9, 0, "NP", 0, gtu("NP"));
            AddVatGroup(zapisy, Fa.P_13_10, 0, "OO", 0, gtu("OO"));
            AddVatGroup(zapisy, Fa.P_13_11, 0, "MR", 0, gtu("MR"));

            Zapisy = zapisy;
            // When no call above added an entry, the entries are built from the positions instead.
            if (zapisy.Count == 0) MapVatGroupsByPos();
        }

        protected override void MapContractors()
        {
            var supplier = new Kontrahent(
                Podmiot1.Adres?.AdresL1,
                Podmiot1.Adres?.AdresL2,
                Podmiot1.DaneIdentyfikacyjne?.Nazwa,
                Podmiot1.Adres?.KodKraju.ToString(),
                Podmiot1.DaneIdentyfikacyjne?.NIP);

            var buyer = new Kontrahent(
                Podmiot2.Adres?.AdresL1,
                Podmiot2.Adres?.AdresL2,
                Podmiot2.DaneIdentyfikacyjne?.Nazwa,
                Podmiot2.Adres?.KodKraju.ToString(),
                BuyerId(Podmiot2.DaneIdentyfikacyjne?.Items, Podmiot2.DaneIdentyfikacyjne?.ItemsElementName));

            // For a purchase the main contractor is the seller; for any other operation it is the
            // buyer.
            if (Operation == Operation.Buy)
            {
                Kontrahent = supplier;   // sprzedawca
                Kontrahent2 = buyer;     // nabywca
            }
            else
            {
                Kontrahent = buyer;      // nabywca
                Kontrahent2 = supplier;  // sprzedawca
            }
        }
    }
}
