/*
 * Renders an invoice into an HTML preview: it loads an HTML template with HtmlAgilityPack, writes
 * values into elements found by ids beginning with @, and appends rows to the positions and
 * tax-rate tables. It then saves the document to defaultSavePath. Each constructor does the whole
 * job in order: load the template, stop with a message if it has parse errors, otherwise fill and
 * save. A Faktura is filled from its Fa section, and a Faktura_FA from its Kontrahent fields,
 * Pozycje and Zapisy. A Faktura_KSeF arriving as Faktura_FA goes to KSeFViewGenerator, which
 * writes to XMLReader.PreviewPath instead.
 */
using HtmlAgilityPack;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.Windows;
using IntegratorKSeF.DataModels.KSeF2._0;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;

namespace KSeF.Models
{
    internal class HtmlFileCreator
    {
        /// <summary>
        /// Template DOM loaded by a constructor; the Modify and Create methods change it in place
        /// and ModifyFacture saves it. It stays null when the KSeF view path is taken.
        /// </summary>
        private HtmlDocument schemaDocument { get; set; }
        /// <summary>
        /// Static and set once from XMLReader.FolderPath by the field initializer, so every preview
        /// overwrites the same file.
        /// </summary>
        public static string defaultSavePath = XMLReader.FolderPath + "\\SchemaHtml.html";
        /// <summary>
        /// Relative path, resolved against the current working directory.
        /// </summary>
        private string schemaPath = "./Scheme/FactureHtmlSchema.html";
        private string schemaFolder = "./Scheme";

        /// <summary>
        /// OptionFixNestedTags lets the parser repair wrongly nested tags; if parse errors remain,
        /// a message is shown and no file is saved.
        /// </summary>
        public HtmlFileCreator(Faktura facture)
        {
            schemaDocument = new HtmlDocument();
            schemaDocument.OptionFixNestedTags = true;
            schemaDocument.Load(schemaPath, System.Text.Encoding.UTF8);
            List<HtmlParseError> errors = schemaDocument.ParseErrors.ToList();
            // Any parse error at all blocks the preview; there is no partial rendering.
            if (schemaDocument.ParseErrors != null && schemaDocument.ParseErrors.Count() > 0)
                MessageBox.Show("Błąd podczas konwersji schematu html");
            else
                ModifyFacture(facture);

        }
        /// <summary>
        /// Failures in the KSeF view generator are shown in a message and not rethrown, so the
        /// constructor still returns normally.
        /// </summary>
        void CreateKSeFView( Faktura_KSeF invoice)
        {
            try
            {
                IntegratorKSeF.DataModels.KSeF2._0.KSeFViewGenerator gen = new IntegratorKSeF.DataModels.KSeF2._0.KSeFViewGenerator();
                gen.CreateView(invoice, XMLReader.PreviewPath);
            }
            catch (Exception ex)
            {
                MessageWindow.Show("Błąd podczas tworzenia podglądu faktury KSeF: " + ex.Message);
            }
        }
        /// <summary>
        /// A Faktura_KSeF leaves through CreateKSeFView before any template is loaded. Other
        /// Faktura_FA invoices use the JPK template and the same parse-error check as the other
        /// constructor.
        /// </summary>
        public HtmlFileCreator(Faktura_FA invoice) {

            if (invoice is Faktura_KSeF)
            {
                CreateKSeFView(invoice as Faktura_KSeF);
                return;
            }

            string invoicePath = "./Scheme/FactureJPKHtmlSchema.html";
            schemaDocument = new HtmlDocument();
            schemaDocument.OptionFixNestedTags = true;
            schemaDocument.Load(invoicePath, System.Text.Encoding.UTF8);
            List<HtmlParseError> errors = schemaDocument.ParseErrors.ToList();
            if (schemaDocument.ParseErrors != null && schemaDocument.ParseErrors.Count() > 0)
                MessageBox.Show("Błąd podczas konwersji schematu html");
            else
                ModifyFacture(invoice);

        }
        /// <summary>
        /// HTML-encodes text so characters in invoice data are shown as text rather than read as
        /// markup: A &amp; B becomes A &amp;amp; B and &lt;b&gt; becomes &amp;lt;b&amp;gt;.
        /// </summary>
        private static string Encode(string value) => WebUtility.HtmlEncode(value);
        /// <summary>
        /// The KSeF number element is written only for a non-empty number, so for JPK documents the
        /// template's own content there stays.
        /// </summary>
        private void ModifyFactureHeader(string facturenr, string ksefnumber) {
            schemaDocument.GetElementbyId("@numerFaktury").InnerHtml = Encode(facturenr);
            if (ksefnumber!="")
                schemaDocument.GetElementbyId("@nrKSeF").InnerHtml = Encode(ksefnumber);
        }
        private void ModifySubjects(FakturaPodmiot1 podmiot1, FakturaPodmiot2 podmiot2) {
            // Podmiot1 (the seller in the schema) fills the seller fields and Podmiot2 the buyer
            // fields. The country is always written as Polska.
            schemaDocument.GetElementbyId("@nipSprzedawcy").InnerHtml =  Encode(podmiot1?.DaneIdentyfikacyjne.NIP);
            schemaDocument.GetElementbyId("@nazwaSprzedawcy").InnerHtml = Encode(podmiot1?.DaneIdentyfikacyjne.Nazwa?? "");
            schemaDocument.GetElementbyId("@adresSprzedawcy").InnerHtml = Encode(podmiot1?.Adres.AdresL1 ?? "");
            schemaDocument.GetElementbyId("@krajSprzedawcy").InnerHtml = "Polska";
            schemaDocument.GetElementbyId("@nipNabywcy").InnerHtml = Encode(podmiot2.DaneIdentyfikacyjne?.NIP ?? "");
            schemaDocument.GetElementbyId("@nazwaNabywcy").InnerHtml = Encode(podmiot2.DaneIdentyfikacyjne?.Nazwa ?? "");
            schemaDocument.GetElementbyId("@adresNabywcy").InnerHtml = Encode(podmiot2.Adres?.AdresL1 ?? "");
            schemaDocument.GetElementbyId("@krajNabywcy").InnerHtml = "Polska";
        }
        /// <summary>
        /// In the Kontrahent overload, Kod is shown as the name and Kraj is taken from the data;
        /// the caller decides which party fills the seller fields.
        /// </summary>
        private void ModifySubjects(Kontrahent podmiot1, Kontrahent podmiot2) {
            schemaDocument.GetElementbyId("@nipSprzedawcy").InnerHtml =    Encode(podmiot1?.NIP ?? "") ;
            schemaDocument.GetElementbyId("@nazwaSprzedawcy").InnerHtml = Encode(podmiot1?.Kod??"");
            schemaDocument.GetElementbyId("@adresSprzedawcy").InnerHtml = Encode(podmiot1?.Adres??"");
            schemaDocument.GetElementbyId("@krajSprzedawcy").InnerHtml = Encode(podmiot1?.Kraj);
            schemaDocument.GetElementbyId("@nipNabywcy").InnerHtml = Encode(podmiot2.NIP ?? "");
            schemaDocument.GetElementbyId("@nazwaNabywcy").InnerHtml = Encode(podmiot2.Kod ?? "");
            schemaDocument.GetElementbyId("@adresNabywcy").InnerHtml = Encode(podmiot2.Adres ?? "");
            schemaDocument.GetElementbyId("@krajNabywcy").InnerHtml = Encode(podmiot2.Kraj);
        }
        private void ModifyDetails(string dataWystawienia, string place, string dataDokonania, string terminPlatnosci) {
            schemaDocument.GetElementbyId("@dataWystawienia").InnerHtml = Encode(dataWystawienia);
            schemaDocument.GetElementbyId("@miejsceWystawienia").InnerHtml = Encode(place);
            schemaDocument.GetElementbyId("@dataDokonania").InnerHtml = Encode(dataDokonania);
            if (terminPlatnosci!="" && schemaDocument.GetElementbyId("@terminPlatnosci")!=null)
                schemaDocument.GetElementbyId("@terminPlatnosci").InnerHtml = Encode(terminPlatnosci);
        }
        /// <summary>
        /// Column order is number, P_7, P_9A, P_8B, P_8A, P_12 and P_11. Only P_11 is
        /// currency-formatted, and both number formats follow the current culture.
        /// </summary>
        private void ModifyPositions(List<FakturaFAFaWiersz> positions) {
            HtmlNode table = schemaDocument.GetElementbyId("@pozycje");
            foreach (var item in positions)
                this.CreatePosition(table, item.NrWierszaFa, item.P_7, item.P_9A.ToString(), item.P_8B.ToString(), item.P_8A,item.P_12, item.P_11.ToString("C"));
        }
        /// <summary>
        /// Rows are numbered from 1 by pre-increment, so the first item gets 1. The net amount is
        /// currency-formatted, while the other values are passed as strings.
        /// </summary>
        private void ModifyPositions(List<Pozycja> positions)
        {
            HtmlNode table = schemaDocument.GetElementbyId("@pozycje");
            int lp = 0;
            foreach (var item in positions)
                this.CreatePosition(table, (++lp).ToString(), item.Opis, item.Cena, item.Ilosc, item.Jednostka, item.Zapis.StawkaVAT, item.Zapis.Netto.ToString("C"));
        }
        /// <summary>
        /// Builds one row of seven cells, each value encoded, and appends it after the existing
        /// rows, so rows keep the order of the list.
        /// </summary>
        private void CreatePosition(HtmlNode table, string lp, string name, string cena, string ilosc, string jedn, string taxPercentage,string sellNetto) {
            HtmlNode newPosition = HtmlNode.CreateNode("<tr>" +
                                                        $"<td class=\"table-basic__cell\">{Encode(lp)}</td>" +
                                                        $"<td class=\"table-basic__cell\">{Encode(name)}</td>" +
                                                        $"<td class=\"table-basic__cell table-basic__cell--to-right\">{Encode(cena)}</td>" +
                                                        $"<td class=\"table-basic__cell table-basic__cell--to-right\">{Encode(ilosc)}</td>" +
                                                        $"<td class=\"table-basic__cell\">{Encode(jedn)}</td>" +
                                                        $"<td class=\"table-basic__cell\">{Encode(taxPercentage)}</td>" +
                                                        $"<td class=\"table-basic__cell\">{Encode(sellNetto)}</td>" +
                                                        "</tr>");
            table.AppendChild(newPosition);
        }
        /// <summary>
        /// Writes the total as passed; the caller has already formatted it.
        /// </summary>
        private void ModifyMainPrice(string mainPrice) => schemaDocument.GetElementbyId("@kwotaOgolem").InnerHtml = Encode(mainPrice);
        /// <summary>
        /// Adds one summary row per rate group whose net P_13_x is above zero, so zero and negative
        /// groups are left out. Row numbers count only emitted rows: with P_13_1 0, P_13_2 100 and
        /// P_13_3 50 the rows are 1 for 8% lub 7% and 2 for 5%. The last cell is net plus tax, e.g.
        /// 100 + 8 = 108.
        /// </summary>
        private void CreateSummPos(HtmlNode table, FakturaFA faktura) {
            int rowNumber = 0;
            if (faktura.P_13_1 > 0) {
                rowNumber++;
                HtmlNode newPosition = HtmlNode.CreateNode("<tr>"+
                                                            $"<td class=\"table-basic__cell\">{rowNumber}</td>"+
                                                            $"<td class=\"table-basic__cell\">23% lub 22%</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{faktura.P_13_1.ToString("C")}</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{faktura.P_14_1.ToString("C")}</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{(faktura.P_13_1+faktura.P_14_1).ToString("C")}</td>" +
                                                            "</tr>");
                table.AppendChild(newPosition);
            }
            if (faktura.P_13_2 > 0) {
                rowNumber++;
                HtmlNode newPosition = HtmlNode.CreateNode("<tr>" +
                                                            $"<td class=\"table-basic__cell\">{rowNumber}</td>" +
                                                            $"<td class=\"table-basic__cell\">8% lub 7%</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{faktura.P_13_2.ToString("C")}</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{faktura.P_14_2.ToString("C")}</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{(faktura.P_13_2 + faktura.P_14_2).ToString("C")}</td>" +
                                                            "</tr>");
                table.AppendChild(newPosition);
            }
            if (faktura.P_13_3 > 0) {
                rowNumber++;
                HtmlNode newPosition = HtmlNode.CreateNode("<tr>" +
                                                            $"<td class=\"table-basic__cell\">{rowNumber}</td>" +
                                                            $"<td class=\"table-basic__cell\">5%</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{faktura.P_13_3.ToString("C")}</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{faktura.P_14_3.ToString("C")}</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{(faktura.P_13_3 + faktura.P_14_3).ToString("C")}</td>" +
                                                            "</tr>");
                table.AppendChild(newPosition);
            }
            if (faktura.P_13_4 > 0) {
                rowNumber++;
                HtmlNode newPosition = HtmlNode.CreateNode("<tr>" +
                                                            $"<td class=\"table-basic__cell\">{rowNumber}</td>" +
                                                            $"<td class=\"table-basic__cell\">4% lub 3%</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{faktura.P_13_4.ToString("C")}</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{faktura.P_14_4.ToString("C")}</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{(faktura.P_13_4 + faktura.P_14_4).ToString("C")}</td>" +
                                                            "</tr>");
                table.AppendChild(newPosition);
            }
            // The margin row has an empty tax cell and repeats P_13_11 as the gross amount.
            if (faktura.P_13_11 > 0)
            {
                rowNumber++;
                HtmlNode newPosition = HtmlNode.CreateNode($"<tr>" +
                                                            $"<td class=\"table-basic__cell\">{rowNumber}</td>" +
                                                            $"<td class=\"table-basic__cell\">marża</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{faktura.P_13_11.ToString("C")}</td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\"></td>" +
                                                            $"<td class=\"table-basic__cell table-basic__cell--to-right\">{faktura.P_13_11.ToString("C")}</td>" +
                                                            "</tr>");
                table.AppendChild(newPosition);
            }
        }

        /// <summary>
        /// One row per Zapisy entry, numbered from 1 in list order. Only StawkaDesc is encoded, and
        /// the amounts use their default ToString, not the currency format.
        /// </summary>
        private void CreateSummPos(HtmlNode table, Faktura_FA faktura)
        {
            int rowNumber = 0;
            foreach (var item in faktura.Zapisy)
            {
                rowNumber++;
                HtmlNode newPosition = HtmlNode.CreateNode("<tr>" +
                                                             $"<td class=\"table-basic__cell\">{rowNumber}</td>" +
                                                             $"<td class=\"table-basic__cell\">" + Encode(item.StawkaDesc) + "</td>" +
                                                             $"<td class=\"table-basic__cell table-basic__cell--to-right\">{item.Netto}</td>" +
                                                             $"<td class=\"table-basic__cell table-basic__cell--to-right\">{item.Vat}</td>" +
                                                             $"<td class=\"table-basic__cell table-basic__cell--to-right\">{item.Brutto}</td>" +
                                                             "</tr>");
                table.AppendChild(newPosition);
            }
        }
        /// <summary>
        /// Looks up the tax-rate table first, fills header, parties, dates, lines and total, adds
        /// the rate summary, and saves last so the file holds every change.
        /// </summary>
        private void ModifyFacture(Faktura faktura)
        {
            HtmlNode taxPercentageTable = schemaDocument.GetElementbyId("@stawkiPodatku");
            ModifyFactureHeader(faktura.Fa.P_2,faktura.NrKsef);
            ModifySubjects(faktura.Podmiot1, faktura.Podmiot2);
            // The issue place is fixed to Poznań and no due date is passed. Without a delivery date
            // P_6 the issue date P_1 is shown as the delivery date.
            ModifyDetails(faktura.Fa.P_1.ToString("dd-MM-yyyy"), "Poznań", (faktura.Fa.P_6 == DateTime.MinValue ? faktura.Fa.P_1 : faktura.Fa.P_6).ToString("dd-MM-yyyy"), "");
            ModifyPositions(faktura.Fa.FaWiersz);
            ModifyMainPrice(faktura.Fa.P_15.ToString("C"));
            CreateSummPos(taxPercentageTable, faktura.Fa);
            schemaDocument.Save(defaultSavePath);
        }
        /// <summary>
        /// Follows the same order as the Faktura overload, with the number taken from Kod and the
        /// KSeF number written only for a Faktura_KSeF.
        /// </summary>
        private void ModifyFacture(Faktura_FA faktura)
        {
            HtmlNode taxPercentageTable = schemaDocument.GetElementbyId("@stawkiPodatku");
            if (faktura is Faktura_KSeF)
                ModifyFactureHeader(faktura.Kod, (faktura as Faktura_KSeF).KSeFNr);
            else
                ModifyFactureHeader(faktura.Kod,"");
            // For a sale Kontrahent2 fills the seller fields and Kontrahent the buyer fields; for
            // other operations they swap. The issue place is taken from that seller's Adres.
            if (faktura.Operation == Operation.Sell)
                ModifySubjects(faktura.Kontrahent2, faktura.Kontrahent);
            else
                ModifySubjects(faktura.Kontrahent, faktura.Kontrahent2);
            // DataWystawienia is read with .Value and so must be set. DataOperacji falls back to
            // the issue date, and a missing TerminPlatnosci passes an empty string, leaving the
            // template's due date as is.
            if (faktura.Operation == Operation.Sell)
                ModifyDetails(faktura.DataWystawienia.Value.ToString("dd-MM-yyyy"), faktura.Kontrahent2.Adres, !faktura.DataOperacji.HasValue ? faktura.DataWystawienia.Value.ToString("dd-MM-yyyy") : faktura.DataOperacji.Value.ToString("dd-MM-yyyy"), faktura.TerminPlatnosci.HasValue ? faktura.TerminPlatnosci.Value.ToString("dd-MM-yyyy") : "");
            else
                ModifyDetails(faktura.DataWystawienia.Value.ToString("dd-MM-yyyy"), faktura.Kontrahent.Adres, !faktura.DataOperacji.HasValue ? faktura.DataWystawienia.Value.ToString("dd-MM-yyyy") : faktura.DataOperacji.Value.ToString("dd-MM-yyyy"), faktura.TerminPlatnosci.HasValue ? faktura.TerminPlatnosci.Value.ToString("dd-MM-yyyy") : "");
            ModifyPositions(faktura.Pozycje);
            // Brutto is the total shown, currency-formatted in the current culture.
            ModifyMainPrice(faktura.Brutto.ToString("C"));
            CreateSummPos(taxPercentageTable, faktura);
            // Overwrites any previous preview at defaultSavePath.
            schemaDocument.Save(defaultSavePath);
        }
    }
}
