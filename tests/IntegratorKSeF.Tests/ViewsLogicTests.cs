/*
 * Tests two pieces of view logic without any window. FilterByPhrase keeps the invoices whose
 * number, KSeF number, contractor name or NIP, or register name contains a phrase, ignoring case;
 * an empty phrase keeps all. GetSummary totals only the invoices it is given, whether ticked or
 * not, ignoring others in the document.
 */
using System.Collections.Generic;
using System.Linq;
using ImportJPK.DataModels.Dokumenty_JPK;
using JPKHeader = ImportJPK.DataModels.Dokumenty_JPK.Dokumenty.JPKHeader;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using ImportJPK.Views.Helpers;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using Xunit;

namespace IntegratorKSeF.Tests
{
    public class ViewsLogicTests
    {
        /// <summary>
        /// Builds a KSeF invoice with just the fields the filter reads; the register is optional
        /// and stays null when omitted.
        /// </summary>
        private static Faktura Ksef(string nr, string nrKsef, string nazwa, string nip, Rejestr rejestr = null) => new Faktura
        {
            Fa = new FakturaFA { P_2 = nr },
            NrKsef = nrKsef,
            Waluta = "PLN",
            Kontrahent = new Kontrahent("ul. Długa 1", "00-950 Warszawa", nazwa, "PL", nip),
            Rejestr = rejestr
        };

        [Fact]
        public void FilterByPhraseKeepsInvoicesThePhraseMatchesInNumberContractorOrRegister()
        {
            var acme = Ksef("FV/1/2024", "5260250274-20240315-ABC", "ACME sp. z o.o.", "5260250274");
            var beta = Ksef("FV/2/2024", "7740001454-20240316-DEF", "Beta", "7740001454", new Rejestr(3, "Sprzedaż krajowa", 23));
            var gamma = Ksef("R/7", "1111111111-20240317-GHI", "Gamma", "");
            var faktury = new List<Faktura> { acme, beta, gamma };

            // Lower-case acme matches the contractor name ACME, ignoring case.
            Assert.Equal(new[] { acme }, faktury.FilterByPhrase("acme"));
            // Part of a NIP is enough to match.
            Assert.Equal(new[] { beta }, faktury.FilterByPhrase("774000"));
            // Both FV numbers contain /2024; gamma's R/7 does not.
            Assert.Equal(new[] { acme, beta }, faktury.FilterByPhrase("/2024"));
            // ghi matches only the KSeF number, ignoring case.
            Assert.Equal(new[] { gamma }, faktury.FilterByPhrase("ghi"));
            // Upper-case KRAJOWA matches beta's register name; the other invoices have no
            // register.
            Assert.Equal(new[] { beta }, faktury.FilterByPhrase("KRAJOWA"));
            Assert.Equal(faktury, faktury.FilterByPhrase(""));
            Assert.Empty(faktury.FilterByPhrase("nie ma"));
        }

        [Fact]
        public void KSeFTotalsCoverEveryRowTheViewShowsTickedOrNot()
        {
            var a = new Faktura_KSeF { Netto = 100, Vat = 23, VatPLN = 23, Brutto = 123, IsChecked = true };
            var b = new Faktura_KSeF { Netto = 200, Vat = 46, VatPLN = 46, Brutto = 246 };
            var hidden = new Faktura_KSeF { Netto = 1000, Vat = 230, VatPLN = 230, Brutto = 1230 };
            var doc = new KSeFFa2(new JPKHeader(), new List<Faktura_KSeF> { a, b, hidden });

            // Only a and b are summed: 100 + 200 = 300 net, 23 + 46 = 69 VAT and 123 + 246 = 369
            // gross. The unticked b counts, and hidden is left out even though the document holds
            // it.
            Summary visible = doc.GetSummary(new List<Faktura_KSeF> { a, b });
            Assert.Equal(2, visible.Count);
            Assert.Equal(300, visible.Netto, 2);
            Assert.Equal(69, visible.Vat, 2);
            Assert.Equal(369, visible.Brutto, 2);
        }
    }
}
