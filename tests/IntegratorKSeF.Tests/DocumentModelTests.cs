/*
 * Tests of the JPK document models: totals over ticked or listed invoices, search with its field
 * and NIP options, and export settings, document-type schemas and account schemas applied to
 * sales, purchases, invoice lines and warehouse documents. They also cover duplicate detection
 * against rows read from FK and conversion of foreign-currency VAT to PLN at the document's rate.
 * The helpers build one-line invoices dated Day at a fixed address, so each total asserted follows
 * from the netto and VAT passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using IntegratorKSeF.DataModels.Dokumenty_JPK.Faktury;
using Xunit;

namespace IntegratorKSeF.Tests
{
    /// <summary>
    /// Search sets the static FKImportDateFilters.LoadAllFiles; xUnit runs the tests of one
    /// collection one after another, so tests sharing that flag cannot race on it.
    /// </summary>
    [Collection("FKImportDateFilters")]
    public class DocumentModelTests
    {
        /// <summary>
        /// One date serves as issue, sale and receipt date of every invoice built below.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 15);

        private static Kontrahent Kh(string nazwa, string nip, string kraj = "PL") =>
            new Kontrahent("ul. Długa 1", "00-950 Warszawa", nazwa, kraj, nip);

        /// <summary>
        /// One VAT line at rate "23"; brutto is netto plus VAT, e.g. 100 and 23 give 123.
        /// </summary>
        private static Faktura_FA Fa(string kod, double netto, double vat, Kontrahent kh, string waluta = "PLN") =>
            new Faktura_FA(kod, waluta, new List<Zapis> { new Zapis(netto, vat, "23") }, netto + vat, Operation.Sell, Day, Day, Day, kh);

        /// <summary>
        /// VAT is 23% of netto, so 100 gives 23 and 300 gives 69.
        /// </summary>
        private static Faktura_V7M V7(string kod, Operation op, double netto, Kontrahent kh) =>
            new Faktura_V7M(kod, "PLN", new List<Zapis> { new Zapis(netto, netto * 0.23, "23") }, Day, Day, Day, kh, 1, op, "", "", "");

        [Fact]
        public void TotalsCountTickedInvoicesOfFaButEveryListedOfV7()
        {
            // A and c are ticked: netto 100 + 50 = 150, VAT 23 + 11.5 = 34.5, brutto 184.5; b's
            // 200 is left out until Check(true) ticks all three.
            var a = Fa("FV/1", 100, 23, Kh("ACME", "5260250274"));
            var b = Fa("FV/2", 200, 46, Kh("Beta", "7740001454"));
            var c = Fa("FV/3", 50, 11.5, Kh("Gamma", ""));
            var fa = new JPK_FA(new JPKHeader(), new List<Faktura_FA> { a, b, c }, 0);
            a.IsChecked = c.IsChecked = true;

            Summary ticked = fa.GetSummary(fa.GetFaktury());
            Assert.Equal(2, ticked.Count);
            Assert.Equal(150, ticked.Netto, 2);
            Assert.Equal(34.5, ticked.Vat, 2);
            Assert.Equal(184.5, ticked.Brutto, 2);

            fa.Check(true);
            Assert.Equal(3, fa.GetSummary(fa.GetFaktury()).Count);

            // Nothing is ticked here, yet both count: netto 100 + 300 = 400, brutto 400 × 1.23 =
            // 492.
            var v7 = new JPK_V7M(new JPKHeader(), new List<Faktura_V7M> { V7("FV/1", Operation.Sell, 100, Kh("ACME", "1")), V7("FZ/1", Operation.Buy, 300, Kh("Beta", "2")) }, 0);
            Summary all = v7.GetSummary(v7.GetFaktury());
            Assert.Equal(2, all.Count);
            Assert.Equal(400, all.Netto, 2);
            Assert.Equal(492, all.Brutto, 2);
        }

        [Fact]
        public void SearchMatchesPhraseInChosenFieldsAndNipOptions()
        {
            FKImportDateFilters.LoadAllFiles = true;
            var acme = Fa("FV/1/2024", 100, 23, Kh("ACME sp. z o.o.", "5260250274"));
            var bezNip = Fa("FV/2/2024", 100, 23, Kh("Jan Kowalski", "brak"));
            var other = Fa("FV/ACME/3", 100, 23, Kh("Beta", "7740001454"));
            acme.Definition = new DefinicjaDokumentu { Shortcut = "FVS" };
            var fa = new JPK_FA(new JPKHeader(), new List<Faktura_FA> { acme, bezNip, other }, 0);
            fa.FakturyPelne = fa.FakturyPrzefiltrowane;

            // "acme" hits the first invoice by contractor name and the third by its code
            // FV/ACME/3; Code = false or Kontrahent = false keeps just one of them, and "fvs" hits
            // the definition shortcut regardless of case.
            Assert.Equal(new[] { acme, other }, fa.GetSearchResult(new SearchOptions { Phrase = "acme" }));
            Assert.Equal(new[] { acme }, fa.GetSearchResult(new SearchOptions { Phrase = "acme", Code = false }));
            Assert.Equal(new[] { other }, fa.GetSearchResult(new SearchOptions { Phrase = "acme", Kontrahent = false }));
            Assert.Equal(new[] { acme }, fa.GetSearchResult(new SearchOptions { Phrase = "fvs" }));
            // The invoice whose NIP is "brak" is expected as the one without a NIP.
            Assert.Equal(new[] { bezNip }, fa.GetSearchResult(new SearchOptions { zNIP = false }));

            // Zaznaczona, a ukryta przez poprzedni filtr, wraca niezaznaczona.
            bezNip.IsChecked = true;
            // Hiding the NIP-less invoice and then searching with default options brings it back
            // unticked.
            fa.GetSearchResult(new SearchOptions { bezNIP = false });
            fa.GetSearchResult(new SearchOptions());
            Assert.False(bezNip.IsChecked);
        }

        [Fact]
        public void SettingsAndSchemasApplyToSaleAndPurchase()
        {
            var sale = V7("FV/1", Operation.Sell, 100, Kh("ACME", "5260250274"));
            var korekta = V7("KOR/1", Operation.Sell, -50, Kh("ACME", "5260250274"));
            var purchase = V7("WNT/7", Operation.Buy, 300, Kh("Müller GmbH", "DE123456789", "DE"));
            var v7 = new JPK_V7M(new JPKHeader(), new List<Faktura_V7M> { sale, korekta, purchase }, 0);
            var defs = new DocDefinitions();
            foreach (var s in new[] { "FVS", "KFS", "FVZ", "WNT" }) defs.Definitions.Add(new DefinicjaDokumentu { Shortcut = s });
            var rejestry = new List<Rejestr> { new Rejestr(1, "Sprzedaż", 23), new Rejestr(2, "Korekty", 23), new Rejestr(3, "Zakup", 23), new Rejestr(4, "WNT", 23) };
            var sells = new ExportSettings { Description = "Sprzedaż towarów", KorektaDescription = "Korekta sprzedaży", DocDefShortcut = "FVS", DocDefCorrShortcut = "KFS", NegativeVals = true, OkresVatWg = OkresVatWg.DatyWystawienia, RejVatID = 1, RejVatCorrID = 2 };
            var buys = new ExportSettings { Description = "Zakup", DocDefShortcut = "FVZ", OkresVatWg = OkresVatWg.DatyWplywu, RejVatID = 3 };
            // A purchase whose code contains "wnt" is expected to take this definition and
            // register and the schema named exactly "Import usług", not the similarly named
            // "Import usług obcych".
            var docSchemas = new List<DocTypeSchema> { new DocTypeSchema { Phrase = "wnt", DocDefShortcut = "WNT", RejVatID = 4, SchemaName = "Import usług", Operation = Operation.Buy } };
            var sellDefault = FASchema.GetDefaultSchema(Operation.Sell);
            var buyDefault = FASchema.GetDefaultSchema(Operation.Buy);
            var v7Schemas = new List<FASchema> { sellDefault, buyDefault,
                new FASchema("Import usług obcych", "", "", "202-9", "204-9", "402", "221-9", Operation.Buy, false, null),
                new FASchema("Import usług", "", "", "202-8", "204-8", "402", "221-8", Operation.Buy, false, null) };

            v7.ApplySettings(sells, buys, docSchemas, defs, rejestry, v7Schemas);

            // The correction's netto of -50 with NegativeVals set sends it to KFS and register 2
            // instead of FVS and 1.
            Assert.Equal(("Sprzedaż towarów", "FVS", 1, OkresVatWg.DatyWystawienia), (sale.Description, sale.Definition.Shortcut, sale.Rejestr.ID, sale.OkresVatWg));
            Assert.Equal(("Korekta sprzedaży", "KFS", 2), (korekta.Description, korekta.Definition.Shortcut, korekta.Rejestr.ID));
            // The description and VAT period still come from the purchase settings; only
            // definition, register and schema come from the matched document type.
            Assert.Equal(("Zakup", "WNT", 4, OkresVatWg.DatyWplywu), (purchase.Description, purchase.Definition.Shortcut, purchase.Rejestr.ID, purchase.OkresVatWg));
            Assert.Equal("204-8", purchase.Dekretacja.KontoBrutto);

            // The default schemas replace the accounts set by ApplySettings, so the purchase moves
            // from 204-8 to 204-3-1-x.
            v7.ApplySchemas(sellDefault, buyDefault);
            Assert.Equal(("201-3-1-x", "731-2", "221-1"), (sale.Dekretacja.KontoBrutto, sale.Dekretacja.KontoNetto, sale.Dekretacja.KontoVAT));
            Assert.Equal("204-3-1-x", purchase.Dekretacja.KontoBrutto);

            // Kopia zakupu zachowuje datę wpływu.
            Assert.Equal(Day, v7.Copy(false).GetFaktury()[2].DataWplywu);

            // Pozycje faktury dostają schemat, którego fraza jest w ich opisie.
            var fa = Fa("FV/9", 300, 69, Kh("ACME", "5260250274"));
            fa.Pozycje = new List<Pozycja> { new Pozycja("Transport krajowy", "szt", "1", "100", 100, "23", "", false), new Pozycja("Towar", "szt", "1", "200", 200, "23", "", false) };
            var transport = new FASchema("Transport", "transport", "", "201-5", "203-5", "732", "221-1", Operation.Sell, false, null);
            // The buy default is listed first, yet the sale invoice gets the sale default's
            // accounts; "Transport krajowy" contains the phrase "transport" and gets 732, while
            // "Towar" keeps 731-2.
            fa.ApplySchemas(new List<FASchema> { buyDefault, sellDefault, transport });
            Assert.Equal(("201-3-1-x", "732", "731-2"), (fa.Dekretacja.KontoBrutto, fa.Pozycje[0].Dekret.KontoNetto, fa.Pozycje[1].Dekret.KontoNetto));
            Assert.Equal(23, fa.Pozycje[0].Zapis.Vat, 2);
            // Pozycja z kodem GTU (od netto i od brutto) jest oznaczona jako GTU.
            var gtu = new[] { new Pozycja("Usługa", "szt", "1", "100", 100, "23", "GTU_12", false), new Pozycja("Usługa", "szt", "1", "123", 123, "23", "GTU_12", true) };
            // The first line's 100 is netto and the second's 123 is brutto (last argument true);
            // both carry GTU_12, while the transport line has no code.
            Assert.Equal((true, true, false), (gtu[0].Zapis.IsGtu, gtu[1].Zapis.IsGtu, fa.Pozycje[0].Zapis.IsGtu));

            // Ustawienia magazynu: PZ też bierze ujemne wartości jako korekty.
            var pz = new Magazyn(MAG.PZ, "PZ/1", "ACME", Day, Day, null, "", 10, new List<PozycjaMAG> { new PozycjaMAG { NazwaTowaru = "Towar", Wartosc = 10 } });
            var mag = new JPK_MAG(new JPKHeader(), new List<Magazyn> { pz });
            var magSettings = new ExportSettings { Description = "Przyjęcie", DocDefShortcut = "PZ", NegativeVals = true };
            // PZ must be among the definitions before ApplySettings, since the asserted definition
            // is found there by shortcut.
            defs.Definitions.Add(new DefinicjaDokumentu { Shortcut = "PZ" });
            mag.ApplySettings(magSettings, magSettings, magSettings, magSettings, magSettings, defs, new List<DocTypeSchema>());
            Assert.Equal(("Przyjęcie", "PZ", true), (pz.Description, pz.Definition.Shortcut, pz.NegVals));
        }

        [Fact]
        public void DuplicateIsSameNumberAndNipDigitsOfAnFkDocument()
        {
            FakDupShortcut Row(string nazwa, string nip, string ksef)
            {
                // Skips every constructor, so only the three fields set next hold values.
                var row = (FakDupShortcut)FormatterServices.GetUninitializedObject(typeof(FakDupShortcut));
                row.FakShortCut = nazwa; row.FakNip = nip; row.FakNumerKsef = ksef;
                return row;
            }
            var fa = Fa("FV/12/2024", 100, 23, Kh("ACME", "5260250274"));
            var bezNip = Fa("FV/13/2024", 100, 23, Kh("Jan Kowalski", ""));

            // The number matches regardless of case and trailing space, and the NIP by digits
            // alone: "PL 526-025-02-74" equals 5260250274.
            Assert.True(fa.IsDuplicate(new List<FakDupShortcut> { Row("FV/11/2024", "5260250274", ""), Row("fv/12/2024 ", "PL 526-025-02-74", "") }));
            // Same number with another NIP, or same NIP with another number, is not a duplicate.
            Assert.False(fa.IsDuplicate(new List<FakDupShortcut> { Row("FV/12/2024", "7740001454", ""), Row("FV/12/2023", "5260250274", "") }));
            // An empty NIP matches an empty NIP when the number is the same.
            Assert.True(bezNip.IsDuplicate(new List<FakDupShortcut> { Row("FV/13/2024", "", "") }));
            Assert.False(bezNip.IsDuplicate(new List<FakDupShortcut>()));
        }

        [Fact]
        public void DocumentRateConvertsVatToPln()
        {
            var eur = Fa("FV/EUR/1", 100, 10, Kh("Müller GmbH", "DE123456789", "DE"), "EUR");
            var pln = Fa("FV/1", 100, 23, Kh("ACME", "5260250274"));
            // A EUR invoice has no rate yet, so it starts in error; PLN needs none.
            Assert.Equal(FakturaError.InvalidRate, eur.Error);
            Assert.Equal(FakturaError.None, pln.Error);

            eur.Rate = new RatePresenter { Value = 4.3215 };
            var fa = new JPK_FA(new JPKHeader(), new List<Faktura_FA> { eur, pln }, 0);
            fa.ApplyRateSettings(new RateSettings(), ExportWg.Pozycji);

            // VatPLN is 10 × 4.3215 = 43.215, checked to two places as 43.22, while Vat stays 10
            // in EUR.
            Assert.Equal(43.22, eur.Zapisy[0].VatPLN, 2);
            Assert.Equal(43.22, eur.VatPLN, 2);
            Assert.Equal(10, eur.Vat, 2);
            Assert.Equal(FakturaError.None, eur.Error);
            Assert.Equal("Kurs na podstawie danych dokumentu JPK", eur.Rate.Description);
            Assert.Equal((1.0, 23.0), (pln.Rate.Value, pln.VatPLN));

            // Ponowne zastosowanie nie przelicza drugi raz.
            fa.ApplyRateSettings(new RateSettings(), ExportWg.Pozycji);
            // A second conversion would give about 186.75.
            Assert.Equal(43.22, eur.Zapisy[0].VatPLN, 2);
            fa.Check(true);
            // The total sums VatPLN, 43.22 + 23 = 66.22, not the document-currency VAT of 10 + 23
            // = 33.
            Assert.Equal(66.22, fa.GetSummary(fa.GetFaktury()).Vat, 2);
        }
    }
}
