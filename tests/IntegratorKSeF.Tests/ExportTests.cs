/*
 * Exercises JPKExporter against an accounting database that is opened by a GUID-suffixed name in
 * each test, so no test sees another test's documents or contractors. Each test builds a source
 * document: KSeF purchases, a JPK_FA or JPK_MAG file, Fakturownia invoices, or hand-made invoices.
 * It applies posting schemas, calls the matching export method for each invoice, and reads back
 * what the database kept: documents with their single entry group, VAT register rows and the
 * contractor list. Schemas are applied before any export, and the exporter's Shortcuts are set
 * before KSeFExport so that duplicates can be recognised. Failed exports are checked for status,
 * error text and for leaving no document behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Fakturownia;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using IntegratorKSeF.DataModels.Dokumenty_JPK.Faktury;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using Baza = Symfonia.Baza;
using Dokument = Symfonia.Dokument;
using Pola = Symfonia.Pola;
using Xunit;

namespace IntegratorKSeF.Tests
{
    /// <summary>
    /// Export to the accounting system through JPKExporter, as FKUserView.Export() drives it,
    /// against the Symfonia COM stand-in (stubs/Symfonia), which keeps what it is given.
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// One date serves as issue, sale and entry date; KSeF purchases fall due 14 days later,
        /// which the first test reads back as 2024-03-29.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 15);

        /// <summary>
        /// Each call returns fresh settings, because the JPK test changes ExportWg on its own copy.
        /// Pozycji posts one net entry per invoice position (60 and 40 in the first test), while
        /// Naglowka posts one summed net entry. With these settings an unknown contractor is added
        /// during export, as the first test shows.
        /// </summary>
        private static GeneralExportSettings Settings() => new GeneralExportSettings
        {
            YearID = 7, DataWprowadzenia = Day, ExportWg = ExportWg.Pozycji, AlwaysCreateKont = true, CheckedOnly = true, ExportRej = true
        };

        /// <summary>
        /// Sample files are read from Data/JPK under the test binaries' folder, so they have to be
        /// copied to the output directory.
        /// </summary>
        private static JPKLoader Loader(string name) => new JPKLoader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "JPK", name));

        /// <summary>
        /// The contractor always gets this street and this postal-code-and-town line; the last test
        /// relies on them when it searches the contractor list without a NIP.
        /// </summary>
        private static Kontrahent Kh(string nazwa, string nip) => new Kontrahent("ul. Długa 1", "00-950 Warszawa", nazwa, "PL", nip);

        /// <summary>
        /// A contractor-list record as the database is seeded with it; the short code is also used
        /// as the name.
        /// </summary>
        private static Pola Kartoteka(string skrot, string nip) => new Pola { ["skrot"] = skrot, ["nazwa"] = skrot, ["nip"] = nip };

        // As DatabaseServiceSQL reads it from [FK].[dokumenty]; the row reader needs SQL Server.
        private static FakDupShortcut Shortcut(string nazwa, string nip, string numerKsef)
        {
            // GetUninitializedObject creates the object without running any constructor, so only
            // the three fields set next hold values.
            var s = (FakDupShortcut)FormatterServices.GetUninitializedObject(typeof(FakDupShortcut));
            s.FakShortCut = nazwa; s.FakNip = nip; s.FakNumerKsef = numerKsef;
            return s;
        }

        /// <summary>
        /// Builds a checked purchase invoice with one 23% VAT line over the sum of the given
        /// position amounts, definition FVZ with ID 2 and register 3.
        /// </summary>
        private static Faktura_KSeF KSeFZakup(string kod, string ksefNr, Kontrahent kh, params double[] pozycje)
        {
            double netto = pozycje.Sum();
            // VAT is rounded to two decimals once, and the same figure goes into the gross, so
            // header and entries agree; for 60 and 40 that gives net 100, VAT 23 and gross 123,
            // due 14 days after Day.
            var f = new Faktura_KSeF(kod, "PLN", new List<Zapis> { new Zapis(netto, Math.Round(netto * 0.23, 2), "23") }, netto + Math.Round(netto * 0.23, 2), Operation.Buy, Day, Day, Day.AddDays(14), kh, Kh("Nasza firma", "1111111111"))
            {
                KSeFNr = ksefNr,
                Pozycje = pozycje.Select((p, i) => new Pozycja("Usługa " + i, "szt", "1", p.ToString(), p, "23", "", false)).ToList(),
                Definition = new DefinicjaDokumentu { ID = 2, Shortcut = "FVZ" },
                Rejestr = new Rejestr(3, "Zakupy 23%", 23),
                IsChecked = true
            };
            return f;
        }

        /// <summary>
        /// Turns a document's only entry group into (account, amount, side) tuples in posting
        /// order; Single throws if zero or several groups were written, so that also fails the
        /// test.
        /// </summary>
        private static List<(string Konto, double Kwota, int Strona)> Zapisy(Dokument dok) =>
            dok.Grupy.Single().Zapisy.Select(z => (z.Konto, Convert.ToDouble(z.Value["kwota"]), Convert.ToInt32(z.Value["strona"]))).ToList();

        /// <summary>
        /// Four KSeF purchases: two checked and new, one already in the accounting system by its
        /// KSeF number, and one unchecked.
        /// </summary>
        [Fact]
        public async Task TickedKSeFPurchasesExportWithContractorPositionsAndVatAndDuplicateIsSkipped()
        {
            string db = "ksef-" + Guid.NewGuid();
            Baza baza = Baza.Otworz(db);
            // The contractor is stored with its NIP written with dashes; the invoice carries the
            // NIP without them, and the export must still match it to position 1.
            baza.DodajKontrahenta(Kartoteka("ACME", "526-025-02-74"));

            var acme = KSeFZakup("FZ/1/2024", "5260250274-20240315-0A1B2C3D4E-01", Kh("ACME", "5260250274"), 60, 40);
            var beta = KSeFZakup("B/77", "7740001454-20240316-0A1B2C3D4E-02", Kh("Beta", "7740001454"), 200);
            // This invoice's KSeF number is the one put into Shortcuts below, so its export ends
            // as Duplicate instead of writing a document.
            var juzWFK = KSeFZakup("FZ/0/2024", "5260250274-20240301-0A1B2C3D4E-03", Kh("ACME", "5260250274"), 10);
            var nieZaznaczona = KSeFZakup("FZ/9/2024", "5260250274-20240302-0A1B2C3D4E-04", Kh("ACME", "5260250274"), 5);
            // Unchecked, so GetChecked leaves it out and its status stays NotExported.
            nieZaznaczona.IsChecked = false;
            var doc = new KSeFFa2(new JPKHeader(), new List<Faktura_KSeF> { acme, nieZaznaczona, beta, juzWFK });
            doc.ApplySchemas(new List<FASchema> { FASchema.GetDefaultSchema(Operation.Buy) });

            var exporter = new JPKExporter(db, doc, Settings(), ITG.ERP, new KontrahentBezNipSettings(), true);
            // Shortcuts lists what the accounting system already holds (short name, NIP, KSeF
            // number); it is set before exporting so the duplicate check can consult it.
            exporter.Shortcuts = new List<FakDupShortcut> { Shortcut("FZ/0/2024", "5260250274", juzWFK.KSeFNr) };
            // Each export is awaited in list order, so the database receives the documents for
            // acme and beta in that order.
            foreach (Faktura_KSeF faktura in doc.GetChecked())
                await exporter.KSeFExport(faktura);

            Assert.Equal(FakturaStatus.Success, acme.ExportStatus);
            Assert.Equal(FakturaStatus.Success, beta.ExportStatus);
            Assert.Equal(FakturaStatus.Duplicate, juzWFK.ExportStatus);
            Assert.Equal(FakturaStatus.NotExported, nieZaznaczona.ExportStatus);
            // Only acme and beta produce documents; the duplicate and the unchecked invoice leave
            // none.
            Assert.Equal(2, baza.Dokumenty.Count);

            // ACME is found by its NIP written 526-025-02-74; Beta is new and gets position 2.
            Dokument dokAcme = baza.Dokumenty[0];
            // The buffer value matches YearID 7 from Settings.
            Assert.Equal("7,BUFOR", dokAcme.Bufor);
            Assert.Equal("FVZ", dokAcme.Value["skrot"]);
            Assert.Equal("FZ/1/2024", dokAcme.Value["nazwa"]);
            Assert.Equal(acme.KSeFNr, dokAcme.Value["numerKsef"]);
            Assert.Equal(1, dokAcme.Value["kontrahent"]);
            // For a purchase, gross 123 sits on side 1, and each position's net (60, 40) and the
            // VAT of 23 sit on side 0, in that order; the sale in the JPK_FA test has the sides
            // reversed.
            Assert.Equal(new List<(string, double, int)> { ("202-3-1-1", 123, 1), ("403", 60, 0), ("403", 40, 0), ("221-2", 23, 0) }, Zapisy(dokAcme));
            // The payment term is the issue date plus 14 days, kept on the settlement of the first
            // (gross) entry.
            Assert.Equal("2024-03-29", dokAcme.Grupy[0].Zapisy[0].Transakcje.Single()["termin"]);
            // One register row, because there is one VAT rate: net 100 and VAT 23 at rate 23 in
            // register 3.
            Pola rejestr = dokAcme.Rejestr.Single();
            Assert.Equal(3, rejestr["rejestr"]);
            Assert.Equal("23", rejestr["stawka"]);
            Assert.Equal(100.0, rejestr["netto"]);
            Assert.Equal(23.0, rejestr["vat"]);

            // The new contractor is appended and stored with the invoice's undashed NIP.
            Assert.Equal(2, baza.Kontrahenci.Count);
            Assert.Equal("7740001454", baza.Kontrahenci[1]["nip"]);
            Assert.Equal(2, baza.Dokumenty[1].Value["kontrahent"]);
            // Its gross account ends in 2, its contractor position, where the first document's
            // gross account ends in 1.
            Assert.Equal("202-3-1-2", Zapisy(baza.Dokumenty[1])[0].Konto);
        }

        /// <summary>
        /// A JPK_FA sale posted by header and a JPK_MAG goods receipt posted per position go into
        /// one database, so document indexes follow the export order.
        /// </summary>
        [Fact]
        public async Task JpkFaSaleInvoiceAndMagDocumentExport()
        {
            string db = "jpk-" + Guid.NewGuid();
            Baza baza = Baza.Otworz(db);
            baza.DodajKontrahenta(Kartoteka("ACME", "7740001454"));
            var settings = Settings();
            // Posting by header turns the two net amounts (100 each) into one net entry of 200,
            // while VAT stays split by rate.
            settings.ExportWg = ExportWg.Naglowka;

            // FV/1/2024 to ACME: 100 at 23% and 100 at 5%, gross 228.
            JPK_FA fa = Loader("JPK_FA.xml").LoadJPKFA(Operation.Sell, 0, new FieldSettings(), true);
            fa.ApplySchemas(new List<FASchema> { FASchema.GetDefaultSchema(Operation.Sell) });
            // The loaded invoice is ticked and given a definition, register and description here;
            // the exporter writes these into the document.
            Faktura_FA fv = fa.GetFaktury()[0];
            fv.IsChecked = true;
            fv.Definition = new DefinicjaDokumentu { ID = 1, Shortcut = "FVS" };
            fv.Rejestr = new Rejestr(1, "Sprzedaż", 23);
            fv.Description = "Sprzedaż towarów";
            var faExporter = new JPKExporter(db, fa, settings, ITG.ERP, new KontrahentBezNipSettings(), false);
            foreach (Faktura_FA faktura in fa.GetChecked())
                Assert.True(await faExporter.FAExport(faktura));

            // PZ/1/2024 for FZ/7/2024: 60 + 40.
            JPK_MAG mag = Loader("JPK_MAG.xml").LoadJPKMAG(0, new FieldSettings());
            // Both PZ and WZ schemas are applied, so every document has a posting before the WZ
            // one is stripped below.
            mag.ApplySchemas(new List<MAGSchema> { MAGSchema.GetDefaultSchema(MAG.PZ), MAGSchema.GetDefaultSchema(MAG.WZ) });
            Magazyn pz = mag.Zapisy[0];
            pz.IsChecked = true;
            pz.Definition = new DefinicjaDokumentu { ID = 5, Shortcut = "PZ" };
            // A separate exporter for warehouse documents, with fresh Settings so that it posts
            // per position despite the change made above.
            var magExporter = new JPKExporter(db, mag, Settings(), ITG.F50, new KontrahentBezNipSettings(), false);
            // WZ/1/2024 without a posting schema fails and leaves nothing in the next entry.
            mag.Zapisy[1].Definition = new DefinicjaDokumentu { ID = 6, Shortcut = "WZ" };
            // Without a posting, MAGExport returns false; the later count of two documents shows
            // that this failure wrote nothing.
            mag.Zapisy[1].Dekretacja = null;
            Assert.False(await magExporter.MAGExport(mag.Zapisy[1]));
            // The loop asserts success for every checked document, so WZ must not be among them.
            foreach (Magazyn dokument in mag.GetChecked())
                Assert.True(await magExporter.MAGExport(dokument));

            Assert.Equal(2, baza.Dokumenty.Count);
            Dokument dokFv = baza.Dokumenty[0];
            Assert.Equal(("FVS", "FV/1/2024", "Sprzedaż towarów", 1), ((string)dokFv.Value["skrot"], (string)dokFv.Value["nazwa"], (string)dokFv.Value["tresc"], (int)dokFv.Value["kontrahent"]));
            // Gross 228 on side 0; net 200 and VAT 23 and 5 on side 1. The gross account ends in
            // 1, the seeded contractor's position.
            Assert.Equal(new List<(string, double, int)> { ("201-3-1-1", 228, 0), ("731-2", 200, 1), ("221-1", 23, 1), ("221-1", 5, 1) }, Zapisy(dokFv));
            // Register rows come one per VAT rate, net and VAT kept separately.
            Assert.Equal(new[] { ("23", 100.0, 23.0), ("5", 100.0, 5.0) }, dokFv.Rejestr.Select(r => ((string)r["stawka"], (double)r["netto"], (double)r["vat"])));

            Dokument dokPz = baza.Dokumenty[1];
            // The description joins three parts of the warehouse document with " / ".
            Assert.Equal("PZ / FZ/7/2024 / Śruba M6", dokPz.Value["tresc"]);
            // Stock account 310-1 takes the total of 100 on side 0; each position (60, 40) goes to
            // 301-1 on side 1.
            Assert.Equal(new List<(string, double, int)> { ("310-1", 100, 0), ("301-1", 60, 1), ("301-1", 40, 1) }, Zapisy(dokPz));

            // So does PZ with an item without one: sent again afterwards, it gives the same entry.
            Dekretacja dekret = pz.Pozycje[1].Dekretacja;
            // With one item's posting missing, the whole document fails, not just that item.
            pz.Pozycje[1].Dekretacja = null;
            Assert.False(await magExporter.MAGExport(pz));
            pz.Pozycje[1].Dekretacja = dekret;
            Assert.True(await magExporter.MAGExport(pz));
            // After the failed attempt and the successful resend, the resent document is the third
            // one and has exactly the entries of the first PZ.
            Assert.Equal(Zapisy(dokPz), Zapisy(baza.Dokumenty[2]));
        }

        /// <summary>
        /// Two Fakturownia invoices from the sample JSON: a PLN one in which one position has its
        /// own schema, and an EUR one posted at the invoice rate.
        /// </summary>
        [Fact]
        public async Task FakturowniaInvoicesExportWithPositionSchemaAndForeignRate()
        {
            string db = "fakturownia-" + Guid.NewGuid();
            Baza baza = Baza.Otworz(db);
            List<FakturowniaFaktura> faktury = FakturowniaTests.Read();
            var (eur, pln) = (faktury[0], faktury[1]);
            // Zapisy per VAT rate, as FKUserView builds them after the download (one position per rate here).
            foreach (var f in faktury)
            {
                // Each position becomes one entry holding net, VAT, VAT in PLN (VAT times
                // exchange_rate_den, rounded to two places) and the rate; the exporter posts from
                // these entries.
                f.Zapisy = f.positions.Select(p => new Zapis(p.total_price_net_double, p.total_price_tax_double, Calculation.TwoDecimal(p.total_price_tax_double * f.exchange_rate_den_double), p.tax, "")).ToList();
                f.Definition = new DefinicjaDokumentu { ID = 1, Shortcut = "FVS" };
            }
            var doc = new FakturowniaFA(faktury);
            // The second schema's pattern equals the name of the PLN invoice's second position, so
            // that position's net goes to 732; other positions keep the default 731-2.
            doc.ApplySchemas(new List<FASchema> { FASchema.GetDefaultSchema(Operation.Sell), new FASchema("Książki", "Książka", "", "201-5", "203-5", "732", "221-1", Operation.Sell, false, null) });
            var exporter = new JPKExporter(db, doc, Settings(), ITG.ERP, new KontrahentBezNipSettings(), false);

            // The position with its own schema goes to that schema's net account.
            Assert.True(await exporter.FakturowniaExport(pln));
            // Gross 333 is net 100 + 200 plus VAT 23 + 10; the 200 position uses the schema
            // account 732.
            Assert.Equal(new List<(string, double, int)> { ("201-3-1-1", 333, 0), ("731-2", 100, 1), ("732", 200, 1), ("221-1", 23, 1), ("221-1", 10, 1) }, Zapisy(baza.Dokumenty[0]));

            // The EUR invoice with its rate and correct sums is sent at that rate.
            Assert.True(await exporter.FakturowniaExport(eur));
            // Net 1000 EUR at 4.3215 gives 4321.5 PLN on the second entry; the foreign buyer's
            // gross account ends in 2, because that buyer was the second contractor created.
            Assert.Equal((FakturaStatus.Success, "EUR", 4.3215, "203-3-1-2", 4321.5), (eur.ExportStatus, (string)baza.Dokumenty[1].Value["waluta"], (double)baza.Dokumenty[1].Value["kurs"], Zapisy(baza.Dokumenty[1])[0].Konto, Zapisy(baza.Dokumenty[1])[1].Kwota));
        }

        /// <summary>
        /// Both invoices fail before anything is written, each with exactly one error message.
        /// </summary>
        [Fact]
        public async Task DocumentWithErrorIsReportedNotSent()
        {
            string db = "err-" + Guid.NewGuid();
            Baza baza = Baza.Otworz(db);
            // Header gross 200 against entries worth 123: beyond the permissible difference.
            var zlaSuma = new Faktura_FA("FV/6/2024", "PLN", new List<Zapis> { new Zapis(100, 23, "23") }, 200, Operation.Sell, Day, Day, Day, Kh("ACME", "5260250274"))
            {
                Definition = new DefinicjaDokumentu { Shortcut = "FVS" }
            };
            // A definition the accounting year does not have: the accounting system refuses it.
            var bezDefinicji = new Faktura_FA("FV/7/2024", "PLN", new List<Zapis> { new Zapis(100, 23, "23") }, 123, Operation.Sell, Day, Day, Day, Kh("ACME", "5260250274"))
            {
                Definition = new DefinicjaDokumentu { Shortcut = "" }
            };
            // Neither invoice is ticked; FAExport is called on each directly, without going
            // through GetChecked.
            var fa = new JPK_FA(new JPKHeader(), new List<Faktura_FA> { zlaSuma, bezDefinicji }, 0);
            fa.ApplySchemas(new List<FASchema> { FASchema.GetDefaultSchema(Operation.Sell) });
            var exporter = new JPKExporter(db, fa, Settings(), ITG.ERP, new KontrahentBezNipSettings(), false);

            // Returns false and sets Failed; the message names GTpermissible, the same code
            // SelfCheck gives a Fakturownia invoice whose gross disagrees with its positions.
            Assert.False(await exporter.FAExport(zlaSuma));
            // The empty shortcut matches no definition; the error comes back as one message at
            // level 2.
            Assert.False(await exporter.FAExport(bezDefinicji));

            Assert.Empty(baza.Dokumenty);
            Assert.Equal(FakturaStatus.Failed, zlaSuma.ExportStatus);
            Assert.Contains("GTpermissible", zlaSuma.SymfoniaExportErrorMessages.Single().Description);
            Assert.Equal(FakturaStatus.Failed, bezDefinicji.ExportStatus);
            Assert.Equal(("Brak definicji dokumentu", 2), (bezDefinicji.SymfoniaExportErrorMessages.Single().Description, bezDefinicji.SymfoniaExportErrorMessages.Single().Level));
        }

        /// <summary>
        /// Looks up contractors without a usable NIP in a list whose only record has a comma-joined
        /// name, town and street as its code and no NIP.
        /// </summary>
        [Fact]
        public void ContractorWithoutNipIsFoundByCodeThenByCodeTownStreetWithoutRewritingIt()
        {
            string db = "kh-" + Guid.NewGuid();
            Baza baza = Baza.Otworz(db);
            baza.DodajKontrahenta(Kartoteka("Jan Kowalski,Warszawa,ul. Długa 1", ""));
            // This constructor takes no source document; only the contractor lookup is used.
            var exporter = new JPKExporter(db, Settings(), new KontrahentBezNipSettings(), ITG.ERP);

            var kowalski = Kh("Jan Kowalski", "");
            // Matches the record whose code is the contractor's name, town and street joined by
            // commas, at position 1.
            Assert.Equal(1, exporter.GetPozKh(kowalski));
            // A second call gives the same position, and afterwards the contractor's code and
            // empty NIP are unchanged.
            Assert.Equal(1, exporter.GetPozKh(kowalski));
            Assert.Equal(("Jan Kowalski", ""), (kowalski.SymfoniaKod, kowalski.NIP));

            var nowak = Kh("Anna Nowak", "brak");
            // Nothing matches, so 0 comes back on both calls.
            Assert.Equal(0, exporter.GetPozKh(nowak));
            Assert.Equal(0, exporter.GetPozKh(nowak));
            // The code stays the plain name, while Nazwa becomes the name, town and street joined
            // by commas.
            Assert.Equal(("Anna Nowak", "Anna Nowak,Warszawa,ul. Długa 1"), (nowak.SymfoniaKod, nowak.Nazwa));
        }
    }
}
