using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;

namespace ImportJPK.Tools
{
    /// <summary>
    /// Reads JPK_FA, JPK_V7M and JPK_MAG files into documents. Which tag holds which value comes
    /// from FieldSettings; the document elements themselves carry their schema names.
    /// </summary>
    public class JPKLoader : XMLLoader
    {
        /// <summary>
        /// Elements that are one document each; their number is the header Count.
        /// </summary>
        private static readonly string[] DocumentElements = { "Faktura", "SprzedazWiersz", "ZakupWiersz", "PZWartosc", "WZWartosc", "RWWartosc", "MMWartosc" };

        public JPKLoader(string path) : base(path)
        {
        }

        /// <summary>
        /// JPKNIP is the first NIP of the file, the subject's (Podmiot1); Count is the number of
        /// documents in the whole file, whatever limit the loading uses.
        /// </summary>
        public JPKHeader GetHeader()
        {
            XElement kod = GetNode("KodFormularza");
            return new JPKHeader
            {
                SystemCode = kod?.Attribute("kodSystemowy")?.Value,
                SchemaVersion = kod?.Attribute("wersjaSchemy")?.Value,
                DokType = kod?.Value ?? "",
                Version = GetValue("WariantFormularza"),
                OfficeCode = GetValue("KodUrzedu"),
                DateFrom = GetDate(Document.Root, "DataOd"),
                DateTo = GetDate(Document.Root, "DataDo"),
                Year = int.TryParse(GetValue("Rok"), out int year) ? year : (int?)null,
                Month = int.TryParse(GetValue("Miesiac"), out int month) ? month : (int?)null,
                Path = Path,
                JPKNIP = GetValue("NIP"),
                Count = Document.Root.Descendants().Count(e => DocumentElements.Contains(e.Name.LocalName))
            };
        }

        /// <summary>
        /// Invoices (Faktura) with their VAT entries from the header amounts and their positions
        /// (FakturaWiersz with P_2B equal to the invoice number). A limit of 0 reads all. The
        /// register flag does not change what is read: the VAT entries are always read.
        /// </summary>
        public JPK_FA LoadJPKFA(Operation operation, int limit, FieldSettings fieldSettings, bool exportRej)
        {
            var common = fieldSettings.GetFields(JPKType.FA, FieldSet.Common, operation);
            var kh = fieldSettings.GetFields(JPKType.FA, FieldSet.Kh, operation);
            var poz = fieldSettings.GetFields(JPKType.FA, FieldSet.Poz, operation);
            var amounts = fieldSettings.GetFields(JPKType.FA, FieldSet.Netto, operation)
                .Concat(fieldSettings.GetFields(JPKType.FA, FieldSet.Vat, operation)).ToList();
            var wiersze = Elements("FakturaWiersz").ToList();

            List<Faktura_FA> faktury = new List<Faktura_FA>();
            foreach (XElement fa in Elements("Faktura"))
            {
                if (limit != 0 && faktury.Count >= limit) break;

                string kod = GetValue(fa, Tag(common, "Nr Dokumentu"));
                // DomyslnyKodWaluty sits in the header, so a tag missing in the invoice is looked
                // up in the whole file.
                string waluta = GetValue(fa, Tag(common, "Kod Waluty"), GetValue(Tag(common, "Kod Waluty"), "PLN"));
                Kontrahent kontrahent = new Kontrahent(GetValue(fa, Tag(kh, "Adres")), null, GetValue(fa, Tag(kh, "Nazwa kontrahenta")),
                    GetValue(fa, Tag(kh, "Kraj")), GetValue(fa, Tag(kh, "NIP")));

                var faktura = new Faktura_FA(kod, waluta, GetZapisy(fa, amounts), GetAmount(fa, Tag(common, "Kwota brutto w walucie")), operation,
                    GetDate(fa, Tag(common, "Data wystawienia")), GetDate(fa, Tag(common, "Data operacji")) ?? GetDate(fa, Tag(common, "Data wystawienia")), null, kontrahent);
                faktura.Pozycje = wiersze.Where(w => GetValue(w, "P_2B") == kod).Select(w => new Pozycja(
                    GetValue(w, Tag(poz, "Nazwa pozycji")), GetValue(w, Tag(poz, "jm")), GetValue(w, Tag(poz, "Ilość")),
                    GetValue(w, Tag(poz, "Cena netto")), GetAmount(w, Tag(poz, "Wartość netto")),
                    GetValue(w, Tag(poz, "Stawka VAT"), GetValue(w, Tag(poz, "Stawka VAT OSS"))), GetValue(w, "GTU"), false)).ToList();
                faktury.Add(faktura);
            }
            return new JPK_FA(GetHeader(), faktury, limit);
        }

        /// <summary>
        /// Sale (SprzedazWiersz) and purchase (ZakupWiersz) records in file order, in PLN. A
        /// limit of 0 reads all.
        /// </summary>
        public JPK_V7M LoadJPKV7(int limit, FieldSettings fieldSettings)
        {
            List<Faktura_V7M> faktury = new List<Faktura_V7M>();
            foreach (XElement wiersz in Elements("SprzedazWiersz", "ZakupWiersz"))
            {
                if (limit != 0 && faktury.Count >= limit) break;

                Operation operation = wiersz.Name.LocalName == "SprzedazWiersz" ? Operation.Sell : Operation.Buy;
                var common = fieldSettings.GetFields(JPKType.V7, FieldSet.Common, operation);
                var kh = fieldSettings.GetFields(JPKType.V7, FieldSet.Kh, operation);
                Kontrahent kontrahent = new Kontrahent(GetValue(wiersz, Tag(kh, "Adres")), null, GetValue(wiersz, Tag(kh, "Nazwa kontrahenta")),
                    GetValue(wiersz, Tag(kh, "Kraj")), GetValue(wiersz, Tag(kh, "NIP")));
                int.TryParse(GetValue(wiersz, Tag(common, "LP")), out int lp);

                // For a purchase the "Data wystawienia" tag is the receipt date (DataWplywu), which
                // the constructor moves there.
                var faktura = new Faktura_V7M(GetValue(wiersz, Tag(common, "Nr Dokumentu")), "PLN",
                    GetZapisy(wiersz, fieldSettings.GetFields(JPKType.V7, FieldSet.Header, operation)),
                    GetDate(wiersz, Tag(common, "Data wystawienia")), GetDate(wiersz, Tag(common, "Data operacji")) ?? (operation == Operation.Sell ? GetDate(wiersz, Tag(common, "Data wystawienia")) : null),
                    GetDate(wiersz, Tag(common, "Termin płatności")), kontrahent, lp, operation,
                    GetValue(wiersz, "FP") == "1" ? "Tak" : "Nie", GetValue(wiersz, "TP") == "1" ? "Tak" : "Nie", GetValue(wiersz, "NrKSeF"));
                faktura.GTUs = wiersz.Elements().Where(e => e.Name.LocalName.StartsWith("GTU_") && e.Value == "1").Select(e => e.Name.LocalName).ToList();
                faktury.Add(faktura);
            }
            return new JPK_V7M(GetHeader(), faktury, limit);
        }

        /// <summary>
        /// PZ, WZ, RW and MM documents ({type}Wartosc) with their positions ({type}Wiersz with the
        /// same number). An MM into the file's warehouse (DokadMM equal to Magazyn) is MMP, any
        /// other MMR. A limit of 0 reads all.
        /// </summary>
        public JPK_MAG LoadJPKMAG(int limit, FieldSettings fieldSettings)
        {
            List<Magazyn> zapisy = new List<Magazyn>();
            foreach (MAG mag in new[] { MAG.PZ, MAG.WZ, MAG.RW, MAG.MM })
            {
                var common = fieldSettings.GetFields(mag, FieldSet.Common);
                var kh = fieldSettings.GetFields(mag, FieldSet.Kh);
                var poz = fieldSettings.GetFields(mag, FieldSet.Poz);
                var wiersze = Elements(mag.ToString("f") + "Wiersz").ToList();
                foreach (XElement dok in Elements(mag.ToString("f") + "Wartosc"))
                {
                    if (limit != 0 && zapisy.Count >= limit) break;

                    string kod = GetValue(dok, Tag(common, "Nr Dokumentu"));
                    MAG type = mag != MAG.MM ? mag : GetValue(dok, "DokadMM") == GetValue("Magazyn") ? MAG.MMP : MAG.MMR;
                    var pozycje = wiersze.Where(w => GetValue(w, Tag(poz, "Nr dokumentu")) == kod).Select(w => new PozycjaMAG
                    {
                        NazwaTowaru = GetValue(w, Tag(poz, "Nazwa towaru")),
                        Wartosc = GetAmount(w, Tag(poz, "Wartość pozycji"))
                    }).ToList();
                    zapisy.Add(new Magazyn(type, kod, GetValue(dok, Tag(kh, "Nazwa kontrahenta")), GetDate(dok, Tag(common, "Data")) ?? default,
                        GetDate(dok, Tag(common, mag == MAG.PZ ? "Data otrzymania" : "Data wydania")), GetDate(dok, Tag(kh, "Data Fa")),
                        GetValue(dok, Tag(kh, "Numer Fa")), GetAmount(dok, Tag(common, "Wartość")), pozycje));
                }
            }
            return new JPK_MAG(GetHeader(), zapisy);
        }

        private IEnumerable<XElement> Elements(params string[] names)
        {
            return Document.Root.Descendants().Where(e => names.Contains(e.Name.LocalName));
        }

        /// <summary>
        /// Tag mapped to the field of that name; null (nothing found) when the set has no such
        /// field.
        /// </summary>
        private static string Tag(List<FieldDef> fields, string name)
        {
            return fields.FirstOrDefault(f => f.Name == name)?.Value;
        }

        private double GetAmount(XElement element, string name)
        {
            string value = GetValue(element, name);
            return value == "" ? 0 : double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private DateTime? GetDate(XElement element, string name)
        {
            string value = GetValue(element, name);
            return value == "" ? (DateTime?)null : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// One VAT entry per rate named in the amount fields ("Kwota netto 23%", "Kwota VAT 23%",
        /// "Kwota VAT 23% PLN" make the entry of rate 23). VAT in PLN absent from the file equals
        /// the VAT. Rates with no amount in the file give no entry.
        /// </summary>
        private List<Zapis> GetZapisy(XElement element, List<FieldDef> amounts)
        {
            List<Zapis> zapisy = new List<Zapis>();
            foreach (var stawka in amounts.GroupBy(f => f.Name.Replace(" PLN", "").Split(' ').Last()))
            {
                FieldDef netto = stawka.FirstOrDefault(f => f.Name.StartsWith("Kwota netto"));
                FieldDef vat = stawka.FirstOrDefault(f => f.Name.StartsWith("Kwota VAT") && !f.Name.EndsWith(" PLN"));
                FieldDef vatPLN = stawka.FirstOrDefault(f => f.Name.EndsWith(" PLN"));
                double n = GetAmount(element, netto?.Value);
                double v = GetAmount(element, vat?.Value);
                if (n == 0 && v == 0) continue;
                zapisy.Add(new Zapis(n, v, GetValue(element, vatPLN?.Value) == "" ? v : GetAmount(element, vatPLN.Value), stawka.Key));
            }
            return zapisy;
        }
    }
}
