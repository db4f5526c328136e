/*
 * Holds a list of imported invoices and runs bulk operations over it: checking a chosen subset,
 * totalling the checked amounts, applying accounting schemas, searching, and assigning
 * descriptions, VAT period mode, document definition and VAT register from export settings. The
 * public ApplySettings works in a fixed order. It first sets per-invoice NIP prefix, description
 * and period. It then picks default definitions and registers for every invoice, split by the sign
 * of the net amount when negatives count as corrections. Finally, matching document-type schemas
 * overwrite those defaults. Invoice positions convert to Pozycja entries with the VAT amount
 * recalculated in PLN.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.Tools;
using ImportJPK.Windows;
using Newtonsoft.Json;


namespace ImportJPK.DataModels.Fakturownia
{
    public class FakturowniaFA
    {
        public List<FakturowniaFaktura> Faktury { get; set; }

        public FakturowniaFA(List<FakturowniaFaktura> faktury)
        {
            Faktury = faktury;
        }

        /// <summary>
        /// Only invoices present both in the held list and in the argument are changed, as matched
        /// by Contains; entries of the argument that are not held are ignored.
        /// </summary>
        public void Check(bool value, List<FakturowniaFaktura> faktury)
        {
            var zaznaczone = Faktury.FindAll(f => faktury.Contains(f));
            foreach (var faktura in zaznaczone)
            {
                faktura.IsChecked = value;
            }
        }

        /// <summary>
        /// Totals only invoices that are in the given subset and also checked; an empty subset
        /// yields a fresh, empty Summary. Amounts are strings parsed with the invariant culture, so
        /// the decimal separator must be a dot, and a non-numeric amount throws FormatException.
        /// </summary>
        public Summary GetSummary(List<FakturowniaFaktura> faktury)
        {
            var sum = new Summary();
            var zaznaczone = Faktury.FindAll(f => faktury.Contains(f));
            foreach (var faktura in zaznaczone)
            {
                if (faktura.IsChecked)
                {
                    sum.Add(
                    double.Parse(faktura.price_net, CultureInfo.InvariantCulture),
                    double.Parse(faktura.price_gross, CultureInfo.InvariantCulture),
                    double.Parse(faktura.price_tax, CultureInfo.InvariantCulture));
                }
            }
            return sum;
        }

        public void ApplySchemas(List<XMLDataModels.AccSchemas.FASchema> schemas)
        {
            foreach (FakturowniaFaktura faktura in Faktury)
            {
                faktura.ApplySchemas(schemas);
            }
        }

        public void ApplySchema(XMLDataModels.AccSchemas.AccSchema schema)
        {
            foreach (FakturowniaFaktura faktura in Faktury)
            {
                faktura.ApplySchema(schema);
            }
        }

        /// <summary>
        /// Order matters: descriptions first, then default definition and register for all
        /// invoices, then per-schema overrides, which win because they run last.
        /// </summary>
        public void ApplySettings(XMLDataModels.ExportSettings settings, List<XMLDataModels.DocTypeSchema> docSchemas, DocDefinitions definitions, List<Rejestr> rejestry, XMLDataModels.ExportWg exportWg, bool AddCountryToNIP)
        {
            ApplySettings(
                settings.Description,
                settings.KorektaDescription,
                settings.NegativeVals,
                settings.OkresVatWg,
                exportWg,
                AddCountryToNIP
                );
            // With NegativeVals, an invoice with net below zero gets the correction definition and
            // register. Otherwise every invoice gets the same pair. A register ID with no match
            // gives null via FirstOrDefault.
            if (settings.NegativeVals)
            {

                SetDocType(
                    definitions.GetDefByName(settings.DocDefShortcut),
                    definitions.GetDefByName(settings.DocDefCorrShortcut),
                    rejestry.Where(r => r.ID == settings.RejVatID).FirstOrDefault(),
                    rejestry.Where(r => r.ID == settings.RejVatCorrID).FirstOrDefault()
                    );
            }
            else
            {
                SetDocType(
                    definitions.GetDefByName(settings.DocDefShortcut),
                    rejestry.Where(r => r.ID == settings.RejVatID).FirstOrDefault()
                    );
            }
           // Invoices for which no document-type schema matches keep the defaults assigned just
           // above.
           SetDocType(definitions, rejestry, docSchemas);
        }
        private void ApplySettings
            (string description, string korektaDescription, bool ujemneJakoKorekta, XMLDataModels.OkresVatWg okres, XMLDataModels.ExportWg exportWg, bool AddCountryToNIP)
        {
            foreach (FakturowniaFaktura faktura in Faktury)
            {
                // Prefixes the NIP with the country code unless it already contains that code
                // (case-sensitive) or the country is PL in any case. For example, Kraj "DE" and
                // NIP "123456789" become "DE123456789", while Kraj "pl" leaves the NIP unchanged.
                if(AddCountryToNIP && !faktura.Kontrahent.NIP.Contains(faktura.Kontrahent.Kraj))
                {
                    if (faktura.Kontrahent.Kraj.ToLower() != "pl")
                    {
                        faktura.Kontrahent.NIP = faktura.Kontrahent.Kraj + faktura.Kontrahent.NIP;
                    }
                }
               
                // In header mode the settings text is used, and the correction text is used only
                // when net is negative and negatives are treated as corrections. In the other mode
                // the first position's name is used, and any exception, such as no positions,
                // yields a fixed placeholder text.
                if(exportWg == XMLDataModels.ExportWg.Naglowka)
                {
                    if (faktura.price_net_double >= 0 || !ujemneJakoKorekta)
                    {
                        faktura.Description = description;
                    }
                    else
                    {
                        faktura.Description = korektaDescription;
                    }
                }
                else
                {
                    try
                    {
                        faktura.Description = faktura.positions[0].name;
                    }
                    catch (Exception ex)
                    {
                        faktura.Description = "Brak pozycji na fakturze";
                    }
                      
                }
               
                faktura.OkresVatWg = okres;
            }
        }
        /// <summary>
        /// The sign of the net amount decides the branch, and zero counts as non-negative, so a
        /// 0.00 invoice gets the ordinary definition and register.
        /// </summary>
        private void SetDocType(DefinicjaDokumentu def, DefinicjaDokumentu defCorr, Rejestr rejestr, Rejestr rejCorr)
        {
            foreach (FakturowniaFaktura faktura in Faktury)
            {
                if (double.Parse(faktura.price_net, CultureInfo.InvariantCulture) >= 0)
                {
                    faktura.Definition = def;
                    faktura.Rejestr = rejestr;
                }
                else
                {
                    faktura.Definition = defCorr;
                    faktura.Rejestr = rejCorr;

                }
            }
        }
        /// <summary>
        /// Passing the same definition and register for both branches makes the sign irrelevant.
        /// </summary>
        private void SetDocType(DefinicjaDokumentu def, Rejestr rejestr)
        {
            SetDocType(def, def, rejestr, rejestr);
        }
        /// <summary>
        /// Match returning null leaves the invoice untouched. A schema's own NegativeVals flag, not
        /// the global setting, decides whether a negative invoice takes the correction definition
        /// and register.
        /// </summary>
        private void SetDocType(DocDefinitions defs, List<Rejestr> rejs, List<XMLDataModels.DocTypeSchema> docSchemas)
        {
            
            foreach (FakturowniaFaktura faktura in Faktury)
            {
                var schema = faktura.Match(docSchemas);
                if(schema != null)
                {
                    if (faktura.price_net_double < 0 && schema.NegativeVals)
                    {
                        faktura.Definition = defs.GetDefByName(schema.DocDefCorrShortcut);
                        faktura.Rejestr = rejs.Where(r=> r.ID == schema.RejVatCorrID).FirstOrDefault();
                    }
                    else
                    {
                        faktura.Definition = defs.GetDefByName(schema.DocDefShortcut);
                        faktura.Rejestr = rejs.Where(r => r.ID == schema.RejVatID).FirstOrDefault();

                    }
                }
            }
        }
        public List<FakturowniaFaktura> GetChecked()
        {
            return Faktury.FindAll(f => f.IsChecked);
        }
        /// <summary>
        /// Returns the held list itself, not a copy, so changes made through it affect this object.
        /// </summary>
        public List<FakturowniaFaktura> GetFaktury()
        {
            return Faktury;
        }
        /// <summary>
        /// Fields are lowercased before the substring test while the phrase is used as given, so
        /// callers pass a lowercase phrase. Null fields are skipped through ?. with == true, and an
        /// invoice is added once even if several fields match.
        /// </summary>
        public List<FakturowniaFaktura> GetSearchResult(string phrase)
        {
            var result = new List<FakturowniaFaktura>();
            foreach (var row in Faktury)
            {
                if (row.number.ToLower()?.Contains(phrase) == true
                    || row.Definition?.Shortcut?.ToLower().Contains(phrase) == true
                    || row.Rejestr?.Name?.ToLower().Contains(phrase) == true
                    || row.currency?.ToLower().Contains(phrase) == true
                    || row.exchange_rate?.ToLower().Contains(phrase) == true
                    || row.buyer_name?.ToLower().Contains(phrase) == true
                    || row.buyer_tax_no?.ToLower().Contains(phrase) == true
                    || row.price_net?.ToLower().Contains(phrase) == true
                    || row.price_tax?.ToLower().Contains(phrase) == true
                    || row.price_gross?.ToLower().Contains(phrase) == true
                    || row.issue_date?.ToLower().Contains(phrase) == true
                    || row.transaction_date?.ToLower().Contains(phrase) == true)
                {
                    
                    result.Add(row);
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Holds one invoice line with all values kept as received strings. The *_double properties
    /// parse them with the invariant culture on every read and throw on null or non-numeric text.
    /// </summary>
    public class FakturowniaPozycjaNaFakturze : INotifyPropertyChanged
    {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string quantity { get; set; }
        public string quantity_unit { get; set; }
        public string price_net { get; set; }
        public string total_price_net { get; set; }
        public string tax { get; set; }
        public string total_price_tax { get; set; }
        /// <summary>
        /// A numeric rate gets a percent sign, so "23" becomes "23%". Text that does not parse,
        /// such as a label, is returned unchanged. Parsing here uses the current culture.
        /// </summary>
        public string tax_description
        {
            get
            {
                double result = 0;
                if(double.TryParse(tax, out result))
                {
                    return tax + "%";
                }
                else return tax;
            }
        }
        public string total_price_gross { get; set; }
        public double total_price_net_double
        {
            get
            {
                return double.Parse(total_price_net, CultureInfo.InvariantCulture);
            }
        }
        public double total_price_tax_double
        {
            get
            {
                return double.Parse(total_price_tax, CultureInfo.InvariantCulture);
            }
        }
        public double total_price_gross_double
        {
            get
            {
                return double.Parse(total_price_gross, CultureInfo.InvariantCulture);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
{
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}

        private Dekretacja dekret;
        /// <summary>
        /// Raises PropertyChanged so views bound to the position refresh when a posting is
        /// assigned.
        /// </summary>
        public Dekretacja Dekret
        {
            get { return dekret; }
            set
            {
                dekret = value;
                this.OnPropertyChanged(nameof(Dekret));
            }
        }
        /// <summary>
        /// Cena takes the line's total net, not a unit price. VatPLN is the line's tax times the
        /// rate passed through Calculation.TwoDecimal; for example, tax 23.00 at rate 4.30 gives
        /// 98.9 before that call.
        /// </summary>
        public Pozycja ToPozycja(double rate)
        {
            return new Pozycja()
            {
                Cena = total_price_net,
                Ilosc = quantity,
                Opis = description,
                Jednostka = quantity_unit,
                Dekret = Dekret,
                Zapis = new Zapis()
                {
                    Netto = total_price_net_double,
                    Vat = total_price_tax_double,
                    StawkaVAT = tax,
                    VatPLN = Calculation.TwoDecimal(total_price_tax_double * rate)
                }
            };
        }
    }
}
