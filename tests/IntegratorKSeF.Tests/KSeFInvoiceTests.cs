/*
 * Maps three sample KSeF invoice XML files into Faktura_KSeF objects: an FA (3) VAT invoice, an FA
 * (3) correction and an FA (2) invoice in euro. The tests check fields, VAT entries, positions,
 * posting-scheme matching and HTML previews. ReadDownload packs the three files into a zip shaped
 * like a KSeF export and reads it through MyFile.readZipFile2, while the legacy test builds its
 * own archive for MyFile.readZipFile. Each instance works in its own temp folder, deleted on
 * Dispose. Tests set static output paths on XMLReader and HtmlFileCreator, so the class sits in a
 * named collection that xUnit runs one test at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using IntegratorKSeF.DataModels.KSeF2._0;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices.Types;
using KSeF.Helpers;
using KSeF.Models;
using KSeF.Tools;
using Xunit;

namespace IntegratorKSeF.Tests
{
    [Collection("UserFolder")]
    public class KSeFInvoiceTests : IDisposable
    {
        /// <summary>
        /// KSeF numbers of the sample invoices, each also the name of its file in Data/KSeF.
        /// </summary>
        private const string NrVat = "5261040828-20250715-0100A0B1C2D3-4E";
        private const string NrKor = "5261040828-20250720-0200A0B1C2D3-5F";
        private const string NrFa2 = "7010002137-20240305-0300A0B1C2D3-6A";

        /// <summary>
        /// The folder is unique per instance, so one test's previews and archives never meet
        /// another's.
        /// </summary>
        private readonly string temp = Path.Combine(Path.GetTempPath(), "ksef-invoices-" + Guid.NewGuid().ToString("N"));

        public KSeFInvoiceTests()
        {
            Directory.CreateDirectory(temp);
        }

        public void Dispose()
        {
            Directory.Delete(temp, true);
        }

        // Archiwum jak z eksportu KSeF: pliki <numer KSeF>.xml i metadane .json.
        private List<Faktura_KSeF> ReadDownload(Operation operation)
        {
            // The zip is named after the operation, so a test can read a sale archive and a
            // purchase archive without the second overwriting the first.
            string zipPath = Path.Combine(temp, operation + ".zip");
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "KSeF");
            using (ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                // The order of entries here fixes the order of the returned list.
                foreach (string nr in new[] { NrVat, NrKor, NrFa2 })
                    zip.CreateEntryFromFile(Path.Combine(data, nr + ".xml"), nr + ".xml");
                // The metadata entry lists no invoices, yet all three XML entries are still read.
                using (var writer = new StreamWriter(zip.CreateEntry("_metadata.json").Open()))
                    writer.Write("{\"invoices\":[" + new string(' ', 60) + "]}");
            }
            return MyFile.readZipFile2(zipPath, operation);
        }

        private static void AssertZapis(IEnumerable<Zapis> zapisy, string stawka, double netto, double vat, double vatPLN)
        {
            // Exactly one entry may carry the given rate, and amounts are compared to two decimal
            // places.
            Zapis zapis = Assert.Single(zapisy, z => z.StawkaVAT == stawka);
            Assert.Equal(netto, zapis.Netto, 2);
            Assert.Equal(vat, zapis.Vat, 2);
            Assert.Equal(vatPLN, zapis.VatPLN, 2);
        }

        [Fact]
        public void DownloadedZipGivesFa3InvoiceCorrectionAndFa2Invoice()
        {
            List<Faktura_KSeF> faktury = ReadDownload(Operation.Buy);

            Assert.Equal(new[] { NrVat, NrKor, NrFa2 }, faktury.Select(f => f.KSeFNr));

            // FA (3), faktura VAT: zakup, więc kontrahentem jest sprzedawca.
            Faktura_KSeF vat = faktury[0];
            Assert.Equal(SchemaType.FA3, vat.SchemaType);
            Assert.Equal(SchemaFa3.TRodzajFaktury.VAT, vat.RodzajFaktury);
            Assert.Equal("FV/1/07/2025", vat.Kod);
            Assert.Equal("PLN", vat.Waluta);
            Assert.Equal(new DateTime(2025, 7, 15), vat.DataWystawieniaKSeF);
            Assert.Equal(new DateTime(2025, 7, 14), vat.DataOperacji);
            Assert.Equal(new DateTime(2025, 7, 29), vat.TerminPlatnosci);
            // For a purchase, Kontrahent is the seller and Kontrahent2 the buyer.
            Assert.Equal("5261040828", vat.Kontrahent.NIP);
            Assert.Equal("Hurtownia Alfa Sp. z o.o.", vat.Kontrahent.Kod);
            Assert.Equal("7010002137", vat.Kontrahent2.NIP);
            Assert.Equal("Sklep Beta", vat.Kontrahent2.Kod);
            // Net 100 + 50 + 20 = 170, VAT 23 + 4 + 0 = 27, gross 197.
            Assert.Equal(170, vat.Netto, 2);
            Assert.Equal(197, vat.Brutto, 2);
            // There is one entry per rate: 23, 8 and 0.
            Assert.Equal(3, vat.Zapisy.Count);
            AssertZapis(vat.Zapisy, "23", 100, 23, 23);
            AssertZapis(vat.Zapisy, "8", 50, 4, 4);
            AssertZapis(vat.Zapisy, "0", 20, 0, 0);
            Assert.Equal(new[] { "Kawa ziarnista", "Herbata", "Książka" }, vat.Pozycje.Select(p => p.Opis));
            Assert.Equal(new[] { "23", "8", "0" }, vat.Pozycje.Select(p => p.Zapis.StawkaVAT));
            // A position without a GTU code gets an empty string.
            Assert.Equal(new[] { "GTU_06", "", "" }, vat.Pozycje.Select(p => p.GTU));
            Assert.Equal("2", vat.Pozycje[0].Ilosc);
            Assert.Equal("kg", vat.Pozycje[0].Jednostka);
            Assert.Equal(23, vat.Pozycje[0].Zapis.Vat, 2);

            // FA (3), korekta: para wierszy StanPrzed/po korekcie to jedna pozycja z różnicą.
            Faktura_KSeF kor = faktury[1];
            // Corrections come back as KorektaFakturaKSeF.
            Assert.IsType<KorektaFakturaKSeF>(kor);
            Assert.Equal(SchemaFa3.TRodzajFaktury.KOR, kor.RodzajFaktury);
            Assert.Equal("FK/1/07/2025", kor.Kod);
            Assert.Equal("5261040828", kor.Kontrahent.NIP);
            // The before and after rows give a difference of −50 net and −11.5 VAT, so gross is
            // −61.5.
            Assert.Equal(-50, kor.Netto, 2);
            Assert.Equal(-61.5, kor.Brutto, 2);
            AssertZapis(kor.Zapisy, "23", -50, -11.5, -11.5);
            Pozycja korPoz = Assert.Single(kor.Pozycje);
            Assert.Equal(-50, korPoz.Zapis.Netto, 2);
            Assert.Equal(-11.5, korPoz.Zapis.Vat, 2);

            // FA (2) w euro: ceny brutto (P_9B × ilość), nabywca bez identyfikatora (BrakID).
            Faktura_KSeF fa2 = faktury[2];
            // FA (2) invoices come back as SchemaFa2.Faktura, while RodzajFaktury still uses the
            // FA (3) kind values.
            Assert.IsType<SchemaFa2.Faktura>(fa2);
            Assert.Equal(SchemaType.FA2, fa2.SchemaType);
            Assert.Equal(SchemaFa3.TRodzajFaktury.VAT, fa2.RodzajFaktury);
            Assert.Equal("FV/3/2024", fa2.Kod);
            Assert.Equal("EUR", fa2.Waluta);
            // The rate is read from the invoice itself.
            Assert.Equal(4.3, fa2.Rate.Value, 4);
            Assert.Equal("7010002137", fa2.Kontrahent.NIP);
            Assert.Equal("Sklep Beta", fa2.Kontrahent.Kod);
            // A buyer without an identifier gets an empty NIP.
            Assert.Equal("", fa2.Kontrahent2.NIP);
            Assert.Equal("Jan Kowalski", fa2.Kontrahent2.Kod);
            Assert.Equal("DE", fa2.Kontrahent2.Kraj);
            // Net 100 + 30 = 130, VAT 23 + 0 = 23, gross 153.
            Assert.Equal(130, fa2.Netto, 2);
            Assert.Equal(153, fa2.Brutto, 2);
            Assert.Equal(2, fa2.Zapisy.Count);
            // VAT stays in euro, and VatPLN is 23 × 4.3 = 98.9.
            AssertZapis(fa2.Zapisy, "23", 100, 23, 98.9);
            // The NP entry carries no VAT.
            AssertZapis(fa2.Zapisy, "NP", 30, 0, 0);
            Assert.Equal(new[] { "Kubek", "Montaż za granicą" }, fa2.Pozycje.Select(p => p.Opis));
            Assert.Equal(100, fa2.Pozycje[0].Zapis.Netto, 2);
            Assert.Equal(23, fa2.Pozycje[0].Zapis.Vat, 2);
            Assert.Equal("NP", fa2.Pozycje[1].Zapis.StawkaVAT);

            // Dokument z faktur, jak po pobraniu: oba schematy i wersja schematu w nagłówku.
            var doc = new KSeFFa2(new JPKHeader(), faktury);
            // The header counts all three invoices.
            Assert.Equal(3, doc.Header.Count);
            // The schema version names each schema once, in order of first appearance.
            Assert.Equal("Fa(3), Fa(2)", doc.Header.SchemaVersion);
            Assert.Equal("1-0E", doc.Header.Version);
        }

        [Fact]
        public void PostingSchemeFollowsNumberPatternForSalesAndInvoiceKindAndPositionForPurchases()
        {
            // Sprzedaż: fraza z % to wzorzec całego numeru, bez niego fragment numeru.
            List<Faktura_KSeF> sprzedaz = ReadDownload(Operation.Sell);
            // Case is ignored: the lower-case pattern matches the upper-case number of the first
            // invoice.
            var fv2025 = new DocTypeSchema { Phrase = "fv/%/2025" };
            var fk = new DocTypeSchema { Phrase = "FK/" };
            var schemas = new List<DocTypeSchema> { fv2025, fk };
            Assert.Same(fv2025, sprzedaz[0].Match(schemas));
            Assert.Same(fk, sprzedaz[1].Match(schemas));
            // The FA (2) number ends in 2024 and contains no "FK/", so no schema fits.
            Assert.Null(sprzedaz[2].Match(schemas));

            // Zakup: rodzaj faktury i fraza w pierwszej pozycji; więcej spełnionych warunków wygrywa.
            List<Faktura_KSeF> zakup = ReadDownload(Operation.Buy);
            var kor = new DocTypeSchema { DocTypeID = (int)SchemaFa3.TRodzajFaktury.KOR };
            var kawa = new DocTypeSchema { Phrase = "kawa" };
            var korKawa = new DocTypeSchema { DocTypeID = (int)SchemaFa3.TRodzajFaktury.KOR, Phrase = "%KAWA%" };
            schemas = new List<DocTypeSchema> { kor, kawa, korKawa };
            // The VAT invoice fails the kind condition of both correction schemas, so it matches
            // on its first position alone.
            Assert.Same(kawa, zakup[0].Match(schemas));
            // The correction meets both conditions of korKawa, which wins over kor with only one.
            // The upper-case pattern still matches.
            Assert.Same(korKawa, zakup[1].Match(schemas));
            // The FA (2) invoice is not a correction, and its first position lacks the phrase.
            Assert.Null(zakup[2].Match(schemas));
        }

        [Fact]
        public void PreviewOfKSeFInvoiceHoldsNumberPartiesPositionsAndTotals()
        {
            // PreviewPath is static; pointing it at the temp folder keeps preview files inside
            // this test's folder.
            XMLReader.PreviewPath = Path.Combine(temp, "Preview");
            List<Faktura_KSeF> faktury = ReadDownload(Operation.Sell);
            var viewGenerator = new KSeFViewGenerator();
            string xmlFile = Path.Combine(XMLReader.PreviewPath, KSeFViewGenerator.XmlFileName);
            string xslFile = Path.Combine(XMLReader.PreviewPath, KSeFViewGenerator.XslFileName);

            // Podgląd FA (3) i FA (2): ten sam arkusz czyta obie przestrzenie nazw.
            foreach (var (faktura, expected) in new[]
            {
                (faktury[0], new[] { "FV/1/07/2025", NrVat, "Hurtownia Alfa Sp. z o.o.", "5261040828", "Sklep Beta", "7010002137",
                                     "Kawa ziarnista", "Herbata", "Książka", "23.00", "197.00" }),
                (faktury[2], new[] { "FV/3/2024", NrFa2, "Sklep Beta", "Jan Kowalski", "Kubek", "Montaż za granicą", "153.00", "EUR" }),
            })
            {
                // The constructor writes the preview XML and stylesheet as a side effect, and the
                // instance itself is not kept.
                new HtmlFileCreator(faktura);
                Assert.Contains("xml-stylesheet", File.ReadAllText(xmlFile));

                // The same XSL renders both schemas, so every expected text must appear in the
                // HTML.
                string html = viewGenerator.TransformXmlToHtml(xmlFile, xslFile);
                foreach (string text in expected)
                    Assert.Contains(text, html);
            }

            // Faktura spoza KSeF (widoki JPK): szablon HTML wypełniany przez HtmlFileCreator.
            HtmlFileCreator.defaultSavePath = Path.Combine(temp, "SchemaHtml.html");
            var day = new DateTime(2024, 3, 15);
            // One 23% entry with net 200 and VAT 46 gives gross 246. All three dates are the same
            // day.
            var jpk = new Faktura_FA("FS/7/2024", "PLN", new List<Zapis> { new Zapis(200, 46, "23") }, 246, Operation.Sell, day, day, day,
                new Kontrahent("ul. Leśna 2", "60-001 Poznań", "Sklep Beta", "PL", "7010002137"),
                new Kontrahent("ul. Polna 1", "00-001 Warszawa", "Hurtownia Alfa", "PL", "5261040828"));
            // A position of 4 kg at 50 each, 200 net at 23%.
            jpk.Pozycje.Add(new Pozycja("Kawa ziarnista", "kg", "4", "50", 200, "23", "", false));
            new HtmlFileCreator(jpk);
            string page = File.ReadAllText(HtmlFileCreator.defaultSavePath);
            foreach (string text in new[] { "FS/7/2024", "Hurtownia Alfa", "5261040828", "Sklep Beta", "7010002137", "Kawa ziarnista", "246" })
                Assert.Contains(text, page);

            // Zakup od osoby prywatnej: sprzedawca bez NIP-u.
            var prywatny = new Faktura_FA("R/1/2024", "PLN", new List<Zapis> { new Zapis(100, 23, "23") }, 123, Operation.Buy, day, day, day,
                new Kontrahent { Kod = "Jan Kowalski", Adres = "ul. Polna 3", NIP = null }, jpk.Kontrahent2);
            // The seller's NIP is null, and the page must still show the name.
            new HtmlFileCreator(prywatny);
            Assert.Contains("Jan Kowalski", File.ReadAllText(HtmlFileCreator.defaultSavePath));
        }

        [Fact]
        public void LegacyImportReadsEveryInvoiceOfTheArchiveAndItsPreviewShowsSellerAndBuyer()
        {
            string xml = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "KSeF", NrFa2 + ".xml"));
            string zipPath = Path.Combine(temp, "legacy.zip");
            using (ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                foreach (var (name, text) in new[] {
                    ("opis.txt", "Faktury z KSeF"),
                    ("faktury/" + NrFa2 + ".xml", xml),
                    ("faktury/bez-pozycji.xml", Regex.Replace(xml, "<FaWiersz>.*</FaWiersz>", "", RegexOptions.Singleline)),
                    ("faktury/pusta-stawka.xml", xml.Replace("<P_12>np</P_12>", "<P_12></P_12>")) })
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                        writer.Write(text);

            // Plik, który nie jest fakturą, jest pomijany; faktury w folderze są czytane dalej.
            var faktury = MyFile.readZipFile(zipPath, Operation.Buy);
            // Files inside a folder of the archive are read, and NrKsef holds the bare file name
            // with its extension.
            Assert.Equal(new[] { NrFa2 + ".xml", "bez-pozycji.xml", "pusta-stawka.xml" }, faktury.Select(f => f.NrKsef));
            Assert.Equal(4.3, faktury[0].Rate.Value, 4);
            // The emptied rate field comes back as "bp".
            Assert.Equal("bp", faktury[2].Fa.FaWiersz[1].P_12);

            // Podgląd: Podmiot1 to sprzedawca, Podmiot2 nabywca.
            HtmlFileCreator.defaultSavePath = Path.Combine(temp, "SchemaHtml.html");
            // The preview is built from the raw FA (2) invoice.
            new HtmlFileCreator(faktury[0]);
            var page = new HtmlAgilityPack.HtmlDocument();
            page.Load(HtmlFileCreator.defaultSavePath);
            // Element ids in the template begin with "@".
            Assert.Equal("7010002137", page.GetElementbyId("@nipSprzedawcy").InnerText);
            Assert.Equal("Jan Kowalski", page.GetElementbyId("@nazwaNabywcy").InnerText);
        }

        [Fact]
        public void Fa3AttachmentTableKeepsEveryRowAndForeignVatGoesToPlnAtTheInvoiceRate()
        {
            // An attachment holding a one-column table with two rows is inserted before the
            // invoice's closing tag.
            string xml = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "KSeF", NrVat + ".xml")).Replace("</Faktura>",
                "<Zalacznik><BlokDanych><Tabela><TNaglowek><Kol Typ=\"txt\"><NKom>Towar</NKom></Kol></TNaglowek>" +
                "<Wiersz><WKom>Kawa</WKom></Wiersz><Wiersz><WKom>Herbata</WKom></Wiersz></Tabela></BlokDanych></Zalacznik></Faktura>");
            // Deserializing straight into SchemaFa3.Faktura reaches the table through Zalacznik.
            SchemaFa3.FakturaBlokDanychTabela tabela = XmlHelper.FromXml<SchemaFa3.Faktura>(xml).Zalacznik[0].Tabela[0];
            // Each row keeps its single cell, so both rows survive.
            Assert.Equal(new[] { "Kawa", "Herbata" }, tabela.Wiersz.Select(w => Assert.Single(w.WKom)));

            var zapisy = new List<Zapis>();
            // With EUR and KursWalutyZ 4.3, VatPLN is 23 × 4.3 = 98.9, while net and VAT stay in
            // euro.
            new KSeFSchemaFaAdapter().DodajZapis(100m, 23m, "23", new SchemaFa3.FakturaFA { KodWaluty = SchemaFa3.TKodWaluty.EUR, KursWalutyZ = 4.3m }, zapisy);
            Assert.Equal(98.9, Assert.Single(zapisy).VatPLN, 2);
        }
    }
}
