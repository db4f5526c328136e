/*
 * Models an invoice whose fields are kept as strings and parsed on demand into numbers and dates
 * with the invariant culture. ApplySchema or ApplySchemas attach posting accounts (Dekretacja) to
 * the invoice and its positions. SelfCheck compares the summed position gross with the invoice
 * gross. ToFaInvoice then builds a Faktura_FA from the fields, copying whatever Dekretacja,
 * definition and register are set at that moment. The counterparty is built lazily from the buyer
 * fields. FakturowniaZapis holds one net/VAT amount pair for a single VAT rate.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ImportJPK.DataModels.Fakturownia
{
    public class FakturowniaFaktura : INotifyPropertyChanged, IFaktura
    {
        /// <summary>
        /// String fields default to an empty string rather than null, but positions has no default
        /// and stays null until assigned.
        /// </summary>
        public string number { get; set; } = "";
        public string currency { get; set; } = "";
        public string exchange_rate { get; set; } = "";
        public string id { get; set; } = "";
        public string buyer_name { get; set; } = "";
        public string buyer_tax_no { get; set; } = "";
        public string buyer_country { get; set; } = "";
        public string buyer_street { get; set; } = "";
        public string buyer_city { get; set; } = "";
        public string transaction_date { get; set; } = "";
        public string issue_date { get; set; } = "";
        public string sell_date { get; set; } = "";
        public string price_gross { get; set; } = "";
        public string price_net { get; set; } = "";
        public string price_tax { get; set; } = "";
        public string seller_tax_no { get; set; } = "";
        public string seller_country { get; set; } = "";

        public string seller_post_code { get; set; } = "";
        public List<FakturowniaPozycjaNaFakturze> positions { get; set; }

        private int _Errors = 0;
        private int _Warnings = 0;
        private bool isGTU;
        private bool isUsluga;

        public bool IsGTU
        {
            get
            {
                // Joins all position descriptions with spaces, lowercases the result and searches
                // it for "transport", so a match in any single position marks the whole invoice.
                if (string.Join(" ", positions?.Select(a => a.description)).ToLower().Contains("transport")) return true;
                return false;
            }
            set => isGTU = value;
        }

        public bool IsUsluga
        {
            get
            {
                // Same scan as IsGTU, but for the word "usługa".
                if (string.Join(" ", positions?.Select(a => a.description)).ToLower().Contains("usługa")) return true;
                return false;
            }
            set => isUsluga = value;
        }

        public int Errors
        {
            get { return _Errors; }
            set
            {
                _Errors = value;
                OnPropertyChanged("Errors");
            }
        }

        public int Warnings
        {
            get { return _Warnings; }
            set
            {
                _Warnings = value;
                OnPropertyChanged("Warnings");
            }
        }

        private Kontrahent kontrahent;
        public Kontrahent Kontrahent
        {
            // Built once from the buyer_* fields on the first read, so later changes (e.g. the
            // country prefix of the NIP) are kept. Kod takes the buyer name.
            get
            {
                return kontrahent ??= new Kontrahent
                {
                    NIP = buyer_tax_no,
                    Kraj = buyer_country,
                    Kod = buyer_name,
                    Adres = buyer_street,
                    Miejscowosc = buyer_city
                };
            }
            set
            {
                kontrahent = value;
            }
        }

        public int SymfoniaErrorsCount
        {
            get
            {
                // A null error list counts as zero errors.
                if (SymfoniaExportErrorMessages is null) { return 0; }
                else return SymfoniaExportErrorMessages.Count();
            }
        }

        /// <summary>
        /// Starts empty and is handed unchanged to the Faktura_FA constructor in ToFaInvoice.
        /// </summary>
        public List<Zapis> Zapisy { get; set; } = new();

        public double price_net_double
        {
            get
            {
                // The invariant culture expects a dot as the decimal separator, e.g. "123.45". The
                // default empty string or a comma-formatted value throws FormatException.
                return double.Parse(price_net, CultureInfo.InvariantCulture);
            }
        }

        public double price_tax_pln_double
        {
            get
            {
                // Converts the VAT amount to PLN by multiplying by the rate, e.g. 23.00 VAT at a
                // rate of 4.30 gives 98.90.
                return price_tax_double * exchange_rate_den_double;
            }
        }

        public double price_gross_double
        {
            get
            {
                return double.Parse(price_gross, CultureInfo.InvariantCulture);
            }
        }

        public double price_tax_double
        {
            get
            {
                return double.Parse(price_tax, CultureInfo.InvariantCulture);
            }
        }

        public double exchange_rate_den_double
        {
            get
            {
                return double.Parse(exchange_rate, CultureInfo.InvariantCulture);
            }
        }

        public DateTime issue_date_datetime
        {
            get
            {
                return DateTime.Parse(issue_date, CultureInfo.InvariantCulture);
            }
        }

        public double sum_position_price_gross_double
        {
            get
            {
                double sum = 0;
                foreach (FakturowniaPozycjaNaFakturze position in positions)
                {
                    // Each position gross is rounded with TwoDecimal before it is added, so this
                    // sum matches two-decimal document totals. The tax and net sums below add
                    // unrounded values.
                    sum += position.total_price_gross_double.TwoDecimal();
                }
                return sum;
            }
        }
        public List<SymfoniaError> SymfoniaExportErrorMessages { get; set; }

        public double sum_position_price_tax_double
        {
            get
            {
                double sum = 0;
                foreach (FakturowniaPozycjaNaFakturze position in positions)
                {
                    sum += position.total_price_tax_double;
                }
                return sum;
            }
        }
        public double sum_position_price_net_double
        {
            get
            {
                double sum = 0;
                foreach (FakturowniaPozycjaNaFakturze position in positions)
                {
                    sum += position.total_price_net_double;
                }
                return sum;
            }
        }

        protected bool isChecked = false;

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Dekretacja Dekretacja { get; set; }
        public string Description { get; set; }
        public Operation Operation { get; set; } = Operation.Sell;
        public OkresVatWg OkresVatWg { get; set; }

        private DefinicjaDokumentu definition;

        public DefinicjaDokumentu Definition
        {
            get
            {
                return definition;
            }
            set
            {
                definition = value;
                OnPropertyChanged("Definition");
            }
        }

        private Rejestr rejestr;

        public Rejestr Rejestr
        {
            get
            {
                return rejestr;
            }
            set
            {
                rejestr = value;
                OnPropertyChanged("Rejestr");
            }
        }
        private FakturaStatus status = FakturaStatus.NotExported;

        public FakturaStatus ExportStatus
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                OnPropertyChanged("ExportStatus");
            }
        }

        

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        public void ApplySchema(AccSchema schema)
        {
            // Every position shares this single Dekretacja instance, so an edit made through one
            // position shows in all of them.
            Dekretacja = new Dekretacja(schema, Kontrahent.CheckZagr());
            foreach (var position in positions)
            {
                position.Dekret = Dekretacja;
            }
        }

        
        public void ApplySchemas(List<FASchema> schemas)
        {
            // The invoice-level Dekretacja uses the first default schema whose Operation matches
            // this invoice. If none exists, null is passed and the Dekretacja constructor throws.
            Dekretacja = new Dekretacja(schemas.FirstOrDefault(s => s.IsDefault && s.Operation == Operation), Kontrahent.CheckZagr());
            foreach (var position in positions)
            {
                // Each position starts from the same default schema, and a phrase match on the
                // position name then overrides it.
                var positionSchema = schemas.FirstOrDefault(s => s.IsDefault && s.Operation == Operation);
                var name = position.name;
                // Every schema is scanned and each match overwrites the previous one, so the last
                // schema in the list whose non-empty Phrase1 or Phrase2 matches wins. These phrase
                // matches are not filtered by Operation.
                foreach (FASchema schema in schemas)
                {
                    if(schema.Phrase1 != "" && schema.Phrase2 != "" && (name.Match(schema.Phrase1) || name.Match(schema.Phrase2)))
                    {
                        positionSchema = schema;
                    }
                    else if (schema.Phrase1 != "" && name.Match(schema.Phrase1))
                    {
                        positionSchema = schema;
                    }
                    else if(schema.Phrase2 != "" && name.Match(schema.Phrase2))
                    {
                        positionSchema = schema;
                    }
                }
                // Unlike ApplySchema, each position receives its own Dekretacja instance, so
                // editing one does not affect the others.
                position.Dekret = new Dekretacja(positionSchema, Kontrahent.CheckZagr());
            }
        }

        /// <summary>
        /// Returns the last schema whose Phrase appears anywhere in the invoice number, compared
        /// case-insensitively via ToUpper. Returns null when none match.
        /// </summary>
        public DocTypeSchema Match(List<DocTypeSchema> schemas)
        {
            DocTypeSchema result = null;
            foreach (var schema in schemas)
            {
                if (number.ToUpper().Contains(schema.Phrase.ToUpper()))
                {
                    result = schema;
                }
            }
            return result;
        }

        /// <summary>
        /// An invoice in a foreign currency needs its rate. The gross of the positions is compared
        /// with price_gross: a difference up to Faktura.PermissibleError is LTpermissible, a larger
        /// one GTpermissible.
        /// </summary>
        public FakturaError SelfCheck()
        {
            // A missing currency or PLN needs no rate check. Any other currency with a rate parsed
            // as zero is rejected before the totals are compared.
            if (currency != "" && currency.ToUpper() != "PLN" && exchange_rate_den_double == 0) return FakturaError.InvalidRate;
            // Example: positions of 100.00 and 23.01 give 123.01 against a price_gross of 123.00.
            // The diff is 0.01, which yields GTpermissible if it exceeds PermissibleError and
            // LTpermissible otherwise.
            double diff = Calculation.TwoDecimal(Math.Abs(sum_position_price_gross_double - price_gross_double));
            if (diff > Dokumenty_JPK.Dokumenty.Faktura.PermissibleError) return FakturaError.GTpermissible;
            if (diff > 0) return FakturaError.LTpermissible;
            return FakturaError.None;
        }

        /// <summary>
        /// Uses the caller's issue date rather than issue_date. The sale and transaction dates are
        /// parsed with the current culture, unlike the invariant-culture properties above.
        /// </summary>
        public Faktura_FA ToFaInvoice(DateTime dataWystawienia)
        {
            List<Pozycja> poz = new List<Pozycja>();
            var fa = new Faktura_FA(number,
                currency,
                Zapisy,
                price_gross_double,
                Operation.Sell, 
                dataWystawienia,
                DateTime.Parse(sell_date),
                DateTime.Parse(transaction_date),
                Kontrahent);
            // Netto, Brutto and Vat come from the invoice header fields, not from the position
            // sums.
            fa.Netto = price_net_double;
            fa.Brutto = price_gross_double;
            fa.Vat = price_tax_double;
            fa.Rate = new RatePresenter { Value = exchange_rate_den_double };
            fa.Dekretacja = Dekretacja;
            fa.Definition = definition;
            fa.Description = Description;
            fa.Rejestr = Rejestr;
            // Each position is converted with the invoice's exchange rate, so the positions carry
            // values at that rate.
            foreach(var position in positions)
            {
                poz.Add(position.ToPozycja(exchange_rate_den_double));
            }
            fa.Pozycje = poz;
            // Error holds the result of Faktura_FA's own check on the built document, not this
            // class's SelfCheck.
            fa.Error = fa.SelfCheck();
            return fa;
        }
    }

    /// <summary>
    /// One VAT-rate line with a net amount, VAT in the invoice currency and VAT in PLN.
    /// </summary>
    public class FakturowniaZapis
    {
        public double Netto { get; set; }

        public double Brutto 
        {
            get
            {
                // Gross adds the PLN VAT to the net amount, e.g. Netto 100 and VatPLN 23 give 123.
                return this.Netto+this.VatPLN;
            }
        }
        public double Vat { get; set; }
        public double VatPLN { get; set; }

        public string StawkaVAT { get; set; }

        public string StawkaDesc
        {
            get
            {
                // The codes NP, OO and ZW all display as "ZW". Any other value gets a percent
                // sign, e.g. "23" becomes "23%".
                if( (StawkaVAT == "NP") || (StawkaVAT == "OO") || (StawkaVAT == "ZW"))
                {
                    return "ZW";
                }
                else
                {
                    return StawkaVAT + "%";
                }
            }
        }
        public FakturowniaZapis(double netto, double vat, double vatPLN, string stawka)
        {
            this.Netto = netto;
            this.Vat = vat;
            this.VatPLN = vatPLN;
            this.StawkaVAT = stawka;
        }

        /// <summary>
        /// Uses the same VAT figure for both currencies, as for an invoice already in PLN.
        /// </summary>
        public FakturowniaZapis(double netto, double vat, string stawka):this(netto, vat, vat, stawka)
        {
        }
    }
}
