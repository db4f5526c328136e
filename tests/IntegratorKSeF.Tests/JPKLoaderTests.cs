/*
 * Loads sample JPK_FA, JPK_V7M and JPK_MAG files through JPKLoader and checks the headers,
 * invoices, contractors, VAT entries and positions it builds. Further cases cover the document
 * limit, the date filter held in the static FKImportDateFilters, and currency rates read from a
 * local NBP-style server whose address replaces the static Faktura.NBPApiAddress. Tests that
 * change either static value put it back in a finally block. The collection attribute makes xUnit
 * run this class one test at a time with other classes of that collection.
 */
using System;
using System.IO;
using System.Linq;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using NBPApi;
using Xunit;

namespace IntegratorKSeF.Tests
{
    [Collection("FKImportDateFilters")]
    public class JPKLoaderTests
    {
        private const string Nip = "5260250274";

        /// <summary>
        /// Each call builds a fresh loader over a file in Data/JPK beside the test binaries, so no
        /// loader state passes between tests.
        /// </summary>
        private static JPKLoader Loader(string name) => new JPKLoader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "JPK", name));

        [Fact]
        public void JpkFaGivesInvoicesWithContractorsPositionsAndTotals()
        {
            // A limit of 0 returns both invoices of the file, while a limit of 1 keeps only the
            // first, as the limit test below shows.
            JPK_FA fa = Loader("JPK_FA.xml").LoadJPKFA(Operation.Sell, 0, new FieldSettings(), false);

            Assert.Equal((Nip, 2, "JPK_FA (4)"), (fa.Header.JPKNIP, fa.Header.Count, fa.Header.SystemCode));
            // Invoices come back in file order: the PLN invoice first, the EUR one second.
            var (pln, eur) = (fa.GetFaktury()[0], fa.GetFaktury()[1]);

            // Bez P_6 (dostawa w dniu wystawienia) datą operacji jest data wystawienia.
            Assert.Equal(("FV/1/2024", "PLN", new DateTime(2024, 1, 5), (DateTime?)new DateTime(2024, 1, 5)), (pln.Kod, pln.Waluta, pln.DataWystawienia.Value, pln.DataOperacji));
            Assert.Equal(("ACME sp. z o.o.", "7740001454", "Warszawa", "00-950"), (pln.Kontrahent.Kod, pln.Kontrahent.NIP, pln.Kontrahent.Miejscowosc, pln.Kontrahent.KodPocztowy));
            // There is one VAT entry per rate, each built from the net and VAT amounts of the
            // file.
            Assert.Equal(new[] { ("23", 100.0, 23.0), ("5", 100.0, 5.0) }, pln.Zapisy.Select(z => (z.StawkaVAT, z.Netto, z.Vat)));
            // Totals are sums over the entries: net 100 + 100 = 200, VAT 23 + 5 = 28, gross 228.
            // For a PLN invoice VatPLN equals Vat.
            Assert.Equal((200.0, 28.0, 28.0, 228.0), (pln.Netto, pln.Vat, pln.VatPLN, pln.Brutto));
            Assert.Equal(new[] { "Towar A", "Książka" }, pln.Pozycje.Select(p => p.Opis));
            // Quantity and price stay as the text read from the file. The position points to its
            // own VAT entry: 2 × 50 at 23% gives 23.
            Assert.Equal(("szt", "2", "50.00", 23.0), (pln.Pozycje[0].Jednostka, pln.Pozycje[0].Ilosc, pln.Pozycje[0].Cena, pln.Pozycje[0].Zapis.Vat));
            Assert.Equal(FakturaError.None, pln.Error);

            // CheckZagr is true for a contractor with a foreign country code.
            Assert.Equal(("FV/2/2024", "EUR", "DE", true), (eur.Kod, eur.Waluta, eur.Kontrahent.Kraj, eur.Kontrahent.CheckZagr()));
            Assert.Equal((1000.0, 230.0, 1230.0), (eur.Netto, eur.Vat, eur.Brutto));
            Assert.Equal("Usługa konsultingowa", eur.Pozycje.Single().Opis);
            // Bez kursu faktura w walucie jest błędna, dopóki kurs nie zostanie pobrany.
            Assert.Equal(FakturaError.InvalidRate, eur.Error);

            // Zmienione mapowanie pól jest respektowane.
            var fields = new FieldSettings();
            // The purchase contractor mapping is edited before loading, so the name is read from
            // P_3B and the contractor code below ends up holding that field's address text.
            fields.GetFields(JPKType.FA, FieldSet.Kh, Operation.Buy).Single(f => f.Name == "Nazwa kontrahenta").Value = "P_3B";
            var faz = Loader("JPK_FA.xml").LoadJPKFA(Operation.Buy, 0, fields, false).GetFaktury()[0];
            Assert.Equal((Operation.Buy, "ul. Długa 1, 00-950 Warszawa"), (faz.Operation, faz.Kontrahent.Kod));
        }

        [Fact]
        public void JpkV7GivesSaleAndPurchaseWithTheirVatFields()
        {
            // The first argument is the document limit; 0 keeps every row.
            JPK_V7M v7 = Loader("JPK_V7M.xml").LoadJPKV7(0, new FieldSettings());

            Assert.Equal((Nip, 2, 2024, 1), (v7.Header.JPKNIP, v7.Header.Count, v7.Header.Year.Value, v7.Header.Month.Value));
            // Sale rows come first, then purchase rows.
            var (sale, buy) = (v7.GetFaktury()[0], v7.GetFaktury()[1]);

            Assert.Equal((Operation.Sell, "FV/1/2024", 1, "ACME sp. z o.o.", "7740001454"), (sale.Operation, sale.Kod, sale.LP, sale.Kontrahent.Kod, sale.Kontrahent.NIP));
            // Bez DataSprzedazy datą operacji jest data wystawienia.
            Assert.Equal((new DateTime(2024, 1, 5), (DateTime?)new DateTime(2024, 1, 5)), (sale.DataWystawienia.Value, sale.DataOperacji));
            Assert.Equal(("23", 100.0, 23.0, 123.0), (sale.Zapisy.Single().StawkaVAT, sale.Netto, sale.Vat, sale.Brutto));
            // TP and FP flags are kept as text, GTU codes as one string, and the KSeF issue date
            // matches the issue date.
            Assert.Equal(("Tak", "Nie", "GTU_12", new DateTime(2024, 1, 5)), (sale.TP_details, sale.FP_details, sale.gtuString, sale.DataWystawieniaKSeF.Value));

            Assert.Equal((Operation.Buy, "FZ/7/2024", "Hurtownia Beta sp. j.", "9512345671"), (buy.Operation, buy.Kod, buy.Kontrahent.Kod, buy.Kontrahent.NIP));
            // A purchase row has no issue date. Its receipt date and operation date are separate
            // values, with the operation date one day earlier.
            Assert.Equal((null, new DateTime(2024, 1, 4), new DateTime(2024, 1, 3)), (buy.DataWystawienia, buy.DataWplywu.Value, buy.DataOperacji.Value));
            // VatPLN equals Vat for a PLN row, and a missing KSeF number is an empty string, not
            // null.
            Assert.Equal((200.0, 46.0, 46.0, ""), (buy.Netto, buy.Vat, buy.VatPLN, buy.KSeFNr));
            Assert.Equal(FakturaError.None, buy.Error);
        }

        [Fact]
        public void JpkMagGivesWarehouseDocumentsWithPositions()
        {
            JPK_MAG mag = Loader("JPK_MAG.xml").LoadJPKMAG(0, new FieldSettings());

            Assert.Equal((Nip, 2), (mag.Header.JPKNIP, mag.Header.Count));
            var (pz, wz) = (mag.Zapisy[0], mag.Zapisy[1]);
            // The PZ value 100 is the sum of its position values, 60 + 40. It also keeps the
            // number and date of the linked invoice.
            Assert.Equal((MAG.PZ, "PZ/1/2024", "Hurtownia Beta sp. j.", "FZ/7/2024", 100.0), (pz.MAGType, pz.Kod, pz.Kontrahent, pz.FaNumber, pz.Value));
            Assert.Equal((new DateTime(2024, 1, 4), new DateTime(2024, 1, 3), new DateTime(2024, 1, 2)), (pz.Date, pz.OperationDate.Value, pz.FaDate.Value));
            Assert.Equal(new[] { ("Śruba M6", 60.0), ("Nakrętka M6", 40.0) }, pz.Pozycje.Select(p => (p.NazwaTowaru, p.Wartosc)));
            // A WZ without a linked invoice has an empty invoice number.
            Assert.Equal((MAG.WZ, "ACME sp. z o.o.", "", 50.0, new DateTime(2024, 1, 9)), (wz.MAGType, wz.Kontrahent, wz.FaNumber, wz.Value, wz.OperationDate.Value));
            Assert.Equal(("Śruba M6", FakturaError.None, FakturaError.None), (wz.Pozycje.Single().NazwaTowaru, pz.Error, wz.Error));
        }

        [Fact]
        public void OtherCompanysFileLimitAndDateFilter()
        {
            // FileLoad otwiera plik bez pytania tylko, gdy NIP nagłówka jest NIP-em firmy.
            Assert.Equal(Nip, Loader("JPK_FA.xml").GetHeader().JPKNIP);
            // Reading only the header is enough to tell the company's own file from another
            // company's.
            Assert.NotEqual(Nip, Loader("JPK_FA_innaFirma.xml").GetHeader().JPKNIP);

            // Limit licencji: jeden dokument z dwóch.
            JPK_FA limited = Loader("JPK_FA.xml").LoadJPKFA(Operation.Sell, 1, new FieldSettings(), false);
            // The limit trims the invoice list, but the header count still reports 2 and the flag
            // records that the list was cut.
            Assert.Equal(("FV/1/2024", 2, true), (limited.GetFaktury().Single().Kod, limited.Header.Count, limited.CzyIloscDokOgraniczonaLimitem));
            Assert.Single(Loader("JPK_V7M.xml").LoadJPKV7(1, new FieldSettings()).GetFaktury());
            Assert.Single(Loader("JPK_MAG.xml").LoadJPKMAG(1, new FieldSettings()).Zapisy);

            // Filtr dat z okna wyboru dat: faktura z 7 stycznia wypada z zakresu 1-6 stycznia.
            JPK_FA fa = Loader("JPK_FA.xml").LoadJPKFA(Operation.Sell, 0, new FieldSettings(), false);
            // FakturyPelne is given the loaded invoices before the search below runs over them.
            fa.FakturyPelne = fa.FakturyPrzefiltrowane;
            try
            {
                // These statics are read during the search. With LoadAllFiles false the range
                // applies, and each invoice's operation date is compared against it.
                FKImportDateFilters.LoadAllFiles = false;
                FKImportDateFilters.GetFakturaDateBy = "DataOperacji";
                FKImportDateFilters.StartDate = new DateTime(2024, 1, 1);
                FKImportDateFilters.EndDate = new DateTime(2024, 1, 6);
                Assert.Equal(new[] { "FV/1/2024" }, fa.GetSearchResult(new SearchOptions()).Select(f => f.Kod));
            }
            finally
            {
                // Both values are reset so that later tests in the collection see no date range.
                FKImportDateFilters.LoadAllFiles = true;
                FKImportDateFilters.StartDate = FKImportDateFilters.EndDate = default;
            }
        }

        [Fact]
        public void ForeignInvoiceGetsNbpRateOfLastWorkingDayBeforeItsDate()
        {
            // A local server answering NBP-style rate queries with only the rates added below.
            // Disposing it stops the server.
            using (var nbp = new NBPApiServer())
            {
                // Table A gets only a mid rate. Table C gets bid and ask rates for Thursday,
                // Friday and the next Monday, with nothing for the weekend.
                nbp.AddRate("A", "EUR", new DateTime(2024, 1, 5), "004/A/NBP/2024", mid: 4.3434);
                nbp.AddRate("C", "EUR", new DateTime(2024, 1, 4), "003/C/NBP/2024", bid: 4.31, ask: 4.40);
                nbp.AddRate("C", "EUR", new DateTime(2024, 1, 5), "004/C/NBP/2024", bid: 4.30, ask: 4.3868);
                nbp.AddRate("C", "EUR", new DateTime(2024, 1, 8), "005/C/NBP/2024", bid: 4.29, ask: 4.3768);
                // The rate address is static, so the old value is saved here and put back in
                // finally.
                string address = Faktura.NBPApiAddress;
                Faktura.NBPApiAddress = nbp.Address;
                try
                {
                    JPK_FA fa = Loader("JPK_FA.xml").LoadJPKFA(Operation.Sell, 0, new FieldSettings(), false);
                    var (pln, eur) = (fa.GetFaktury()[0], fa.GetFaktury()[1]);

                    // Data operacji to niedziela 7 stycznia: sobota nie ma tabeli, więc kurs z piątku.
                    fa.ApplyRateSettings(new RateSettings { Table = NBPTable.C, ValueFrom = NBPValueFrom.Ask, DateFrom = NBPDateFrom.DataSprz }, ExportWg.Naglowka);
                    // Looking back from the Sunday operation date, Saturday has no table, so
                    // Friday's C ask rate of 4.3868 and that table's number are used.
                    Assert.Equal((4.3868, "004/C/NBP/2024", new DateTime(2024, 1, 5)), (eur.Rate.Value, eur.Rate.No, eur.Rate.EffectiveDate));
                    // VAT stays in EUR. VatPLN is 230 × 4.3868 = 1008.964, rounded to 1008.96, and
                    // the rate error clears.
                    Assert.Equal((230.0, 1008.96, FakturaError.None), (eur.Vat, eur.VatPLN, eur.Error));
                    // A PLN invoice gets rate 1, so VatPLN stays at 28.
                    Assert.Equal((1.0, 28.0), (pln.Rate.Value, pln.VatPLN));

                    // Data wystawienia to poniedziałek 8 stycznia: kurs z dnia poprzedniego z tabelą, nie z tego dnia.
                    fa.ApplyRateSettings(new RateSettings { Table = NBPTable.C, ValueFrom = NBPValueFrom.Bid, DateFrom = NBPDateFrom.DataWyst }, ExportWg.Naglowka);
                    // Applying new settings replaces the earlier rate on the same invoice objects,
                    // here with Friday's bid of 4.30.
                    Assert.Equal((4.30, "004/C/NBP/2024"), (eur.Rate.Value, eur.Rate.No));

                    // Tabela bez kursów w tym okresie: brak kursu.
                    fa.ApplyRateSettings(new RateSettings { Table = NBPTable.B }, ExportWg.Naglowka);
                    // No table B rates were added, so the rate drops to 0 and the invoice is
                    // marked InvalidRate again.
                    Assert.Equal((0.0, FakturaError.InvalidRate), (eur.Rate.Value, eur.Error));
                }
                finally
                {
                    Faktura.NBPApiAddress = address;
                }
            }
        }
    }
}
