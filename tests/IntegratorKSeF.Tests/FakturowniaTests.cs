/*
 * Reads Fakturownia API invoice JSON and checks the FakturowniaFA document built from it: parsed
 * fields, self-checks and totals, how posting schemas and export settings attach, and which errors
 * altered amounts produce. Read is shared with the export tests, which rely on the same two
 * invoices, EUR first and PLN second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Fakturownia;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using Newtonsoft.Json;
using Xunit;

namespace IntegratorKSeF.Tests
{
    public class FakturowniaTests
    {
        /// <summary>
        /// Loads Data/Fakturownia/invoices.json from the test output folder; each call deserializes
        /// afresh, so a test may change the invoices freely.
        /// </summary>
        internal static List<FakturowniaFaktura> Read() => JsonConvert.DeserializeObject<List<FakturowniaFaktura>>(
            File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Fakturownia", "invoices.json")));

        [Fact]
        public void ApiJsonBecomesInvoicesWithContractorPositionsAndTotals()
        {
            List<FakturowniaFaktura> faktury = Read();
            var doc = new FakturowniaFA(faktury);
            var (eur, pln) = (faktury[0], faktury[1]);

            Assert.Equal(("FV 2/01/2024", "274118291", "EUR", new DateTime(2024, 1, 8)), (eur.number, eur.id, eur.currency, eur.issue_date_datetime));
            Assert.Equal(new[] { "Towar A", "Książka" }, pln.positions.Select(p => p.name));
            Assert.Equal(("2.0", "szt.", "23%", 123.0), (pln.positions[0].quantity, pln.positions[0].quantity_unit, pln.positions[0].tax_description, pln.positions[0].total_price_gross_double));
            Assert.Equal((FakturaError.None, FakturaError.None), (eur.SelfCheck(), pln.SelfCheck()));
            // VAT w złotych po kursie faktury.
            Assert.Equal(993.945, eur.price_tax_pln_double, 3);

            // Both invoices are marked, so the summary counts 2: net 1000 + 300, VAT 230 + 33,
            // gross 1563.
            doc.Check(true, faktury);
            var sum = doc.GetSummary(faktury);
            Assert.Equal((2, 1300.0, 263.0, 1563.0), (sum.Count, sum.Netto, sum.Vat, sum.Brutto));

            // Schematy przed pierwszym odczytem kontrahenta: nabywca z DE jest zagraniczny.
            var sellDefault = FASchema.GetDefaultSchema(Operation.Sell);
            // A position-level schema only: it takes the EUR invoice's first position, while the
            // header and the other positions keep the default.
            var transport = new FASchema("Transport", "transport", "", "201-5", "203-5", "732", "221-1", Operation.Sell, false, null);
            doc.ApplySchemas(new List<FASchema> { sellDefault, transport });
            Assert.Equal(("203-3-1-x", "203-5", "732"), (eur.Dekretacja.KontoBrutto, eur.positions[0].Dekret.KontoBrutto, eur.positions[0].Dekret.KontoNetto));
            Assert.Equal(("201-3-1-x", "731-2"), (pln.Dekretacja.KontoBrutto, pln.positions[1].Dekret.KontoNetto));
            // Applying the default alone resets the position postings that the transport schema
            // had set.
            doc.ApplySchema(sellDefault);
            Assert.Equal(("203-3-1-x", "201-3-1-x"), (eur.positions[0].Dekret.KontoBrutto, pln.positions[0].Dekret.KontoBrutto));

            Assert.Equal(("Müller GmbH", "DE", "Hauptstraße 5", "Berlin"), (eur.Kontrahent.Kod, eur.Kontrahent.Kraj, eur.Kontrahent.Adres, eur.Kontrahent.Miejscowosc));
            var defs = new DocDefinitions();
            defs.Definitions.Add(new DefinicjaDokumentu { Shortcut = "FVS" });
            var settings = new ExportSettings { Description = "Sprzedaż usług", DocDefShortcut = "FVS", RejVatID = 1 };
            // The definition is matched by shortcut against the definition list and the register
            // by RejVatID; no document-type schemas are given.
            doc.ApplySettings(settings, new List<DocTypeSchema>(), defs, new List<Rejestr> { new Rejestr(1, "Sprzedaż", 23) }, ExportWg.Naglowka, true);
            // Prefiks kraju w NIP-ie zostaje przy kolejnych odczytach.
            Assert.Equal(("DE123456789", "7740001454"), (eur.Kontrahent.NIP, pln.Kontrahent.NIP));
            Assert.Equal(("Sprzedaż usług", "FVS", "Sprzedaż"), (eur.Description, eur.Definition.Shortcut, eur.Rejestr.Name));

            // Suma pozycji różna od brutto faktury i brak kursu waluty.
            pln.price_gross = "340.0";
            eur.exchange_rate = "0";
            Assert.Equal((FakturaError.GTpermissible, FakturaError.InvalidRate), (pln.SelfCheck(), eur.SelfCheck()));
        }
    }
}
