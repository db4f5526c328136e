/*
 * Maps one invoice to XML for XmlSerializer and keeps the working state the importer attaches to
 * it for posting. The root class Faktura holds the XML-mapped parts (header, parties, the Fa body
 * and the footer) next to plain working properties such as rate, register, status and error
 * counts. Several of those working properties raise PropertyChanged for a bound view. ApplySchema
 * or ApplySchemas attach accounting entries (Dekretacja) to the invoice and to each Fa.FaWiersz
 * line, CalculateCost derives Vat and Netto from the lines and Fa.P_15, and SelfCheck tests the
 * exchange rate. The remaining classes are nested XML element types with no logic of their own,
 * each mapped to an anonymous type in the same XML namespace.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ImportJPK.DataModels.KSeF {
    /// <summary>
    /// XmlRoot makes XmlSerializer read and write this class as a root element named Faktura in the
    /// namespace given here, and IsNullable = false means a null instance is not written as a nil
    /// element. Only the setters that call OnPropertyChanged notify listeners; the XML parts and
    /// most working values change silently.
    /// </summary>
    [Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/", IsNullable = false)]
    public class Faktura : INotifyPropertyChanged, IFaktura {
        /// <summary>
        /// Starts as an empty Kontrahent rather than null, so ApplySchema and ApplySchemas can call
        /// CheckZagr on it even when no counterparty was assigned; assigning null here makes both
        /// methods throw.
        /// </summary>
        public Kontrahent Kontrahent { get { return kontrahent; } set { kontrahent = value; } }
        private Kontrahent kontrahent = new Kontrahent();

        /// <summary>
        /// Stays null until ApplySchema or ApplySchemas builds the invoice-level entry;
        /// ApplySchemas may also leave it holding an entry built from a null schema.
        /// </summary>
        public Dekretacja Dekretacja { get; set; } = null;
        /// <summary>
        /// Null by default and never filled in this class, so a caller must create the list before
        /// adding positions to it.
        /// </summary>
        public List<Pozycja> Pozycje { get; set; } = null;
        /// <summary>
        /// Raised only through OnPropertyChanged, by the setters of Definition, Rejestr, Rate,
        /// IsChecked, ExportStatus, Errors and Warnings.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills name with the calling property's name, so setters can call this
        /// without arguments; when nobody has subscribed, the null-conditional invoke does nothing.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// XmlIgnore keeps the export error list out of the serialized invoice; it exists only at
        /// run time and may stay null.
        /// </summary>
        [XmlIgnore] public List<SymfoniaError> SymfoniaExportErrorMessages { get; set; }

        /// <summary>
        /// Computed on every read: 0 while the list is null, otherwise its element count. It raises
        /// no change notification, so a bound view is not told when SymfoniaExportErrorMessages is
        /// replaced or grows.
        /// </summary>
        public int SymfoniaErrorsCount
        {
            get
            {
                if (SymfoniaExportErrorMessages == null) {
                    return 0;
                }
                else return SymfoniaExportErrorMessages.Count();
            }
        }

        /// <summary>
        /// Compared against "PLN" in SelfCheck; null or empty is treated like a home-currency
        /// invoice and skips the rate check.
        /// </summary>
        public string Waluta { get; set; }
        public string Description { get; set; }
        public JPKType Type { get; set; }
        /// <summary>
        /// ApplySchemas picks the default schema by comparing this value with FASchema.Operation,
        /// so it must be set before that call or only a schema with a matching default Operation
        /// value is found.
        /// </summary>
        public Operation Operation { get; set; }
        public OkresVatWg OkresVatWg { get; set; }
        public DateTime? DataWystawienia { get; set; }
        public DateTime? DataOperacji { get; set; }
        public DateTime? TerminPlatnosci { get; set; }
        /// <summary>
        /// Backing field for Definition; writing it directly bypasses the change notification.
        /// </summary>
        private DefinicjaDokumentu definition;

        /// <summary>
        /// The setter raises PropertyChanged("Definition") through CallerMemberName on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public DefinicjaDokumentu Definition {
            get { return definition; }
            set { definition = value; 
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backing field for Rejestr; like the other notifying properties, only the public setter
        /// informs listeners.
        /// </summary>
        private Rejestr rejestr;
        

        public Rejestr Rejestr
        {
            get { return rejestr; }
            set { rejestr = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Created eagerly so SelfCheck can read Rate.Value for a foreign-currency invoice without
        /// a null check; setting Rate to null makes that check throw.
        /// </summary>
        protected RatePresenter rate = new RatePresenter();
        public RatePresenter Rate
        {
            get { return rate; }
            set { rate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Plain value with no notification; nothing in this class reads or writes it.
        /// </summary>
        public string NrKsef { get; set; }
        /// <summary>
        /// Vat and Netto are outputs of CalculateCost and stay 0 until it runs; they are
        /// overwritten, not accumulated, on each call.
        /// </summary>
        public double Vat { get; set; }
        public double Netto { get; set; }

        /// <summary>
        /// Plain string kept alongside the mapped parts; nothing in this class fills or parses it.
        /// </summary>
        public string Xml { get; set; }
        /// <summary>
        /// Backing field for IsChecked; it is protected, so a subclass can set it without raising
        /// PropertyChanged.
        /// </summary>
        protected bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value;
                OnPropertyChanged();
            }
        }

        #region Bieżące formy
        /// <summary>
        /// Backing fields for the XML-mapped parts of the invoice; each is null until
        /// deserialization or a caller fills it.
        /// </summary>
        private FakturaNaglowek naglowekField;

        private FakturaPodmiot1 podmiot1Field;

        private FakturaPodmiot2 podmiot2Field;

        private FakturaPodmiot3[] podmiot3Field;

        private FakturaPodmiotUpowazniony podmiotUpowaznionyField;

        private FakturaFA faField;

        private FakturaStopka stopkaField;

        
        /// <summary>
        /// These wrappers only store and return the field, with no notification; XmlSerializer maps
        /// each one to a child element named after the property.
        /// </summary>
        public FakturaNaglowek Naglowek
        {
            get
            {
                return this.naglowekField;
            }
            set
            {
                this.naglowekField = value;

            }
        }

        public FakturaPodmiot1 Podmiot1
        {
            get
            {
                return this.podmiot1Field;
            }
            set
            {
                this.podmiot1Field = value;

            }
        }

        public FakturaPodmiot2 Podmiot2
        {
            get
            {
                return this.podmiot2Field;
            }
            set
            {
                this.podmiot2Field = value;

            }
        }

        /// <summary>
        /// XmlElement on an array makes each FakturaPodmiot3 a repeated Podmiot3 element directly
        /// under the root, with no wrapping element around the group.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Podmiot3")]
        public FakturaPodmiot3[] Podmiot3
        {
            get
            {
                return this.podmiot3Field;
            }
            set
            {
                this.podmiot3Field = value;

            }
        }

        public FakturaPodmiotUpowazniony PodmiotUpowazniony
        {
            get
            {
                return this.podmiotUpowaznionyField;
            }
            set
            {
                this.podmiotUpowaznionyField = value;

            }
        }

        /// <summary>
        /// ApplySchema, ApplySchemas and CalculateCost all read Fa.FaWiersz, so Fa and its line
        /// list must be non-null before any of them is called, or they throw.
        /// </summary>
        public FakturaFA Fa
        {
            get
            {
                return this.faField;
            }
            set
            {
                this.faField = value;
            }
        }

        public FakturaStopka Stopka
        {
            get
            {
                return this.stopkaField;
            }
            set
            {
                this.stopkaField = value;

            }
        }
        #endregion

        /// <summary>
        /// Uses one schema for the whole invoice: the entry built from it and from
        /// Kontrahent.CheckZagr() is stored on the invoice, and that same object is assigned to
        /// every line's Dekret, so a change made through one line's entry is seen by all lines and
        /// by the invoice.
        /// </summary>
        public void ApplySchema(AccSchema schema)
        {
                Dekretacja = new Dekretacja(schema, Kontrahent.CheckZagr());
                foreach (FakturaFAFaWiersz w in Fa.FaWiersz)
                {
                    w.Dekret = Dekretacja;
                }
        }

        /// <summary>
        /// Chooses a schema per line. The invoice-level Dekretacja comes from the first schema
        /// flagged IsDefault whose Operation equals this invoice's Operation, or from null if none
        /// qualifies. Each line starts from that same default and then takes any schema whose
        /// phrase matches the line's P_7 text. Unlike ApplySchema, every line gets its own new
        /// Dekretacja.
        /// </summary>
        public void ApplySchemas(List<FASchema> schemas)
        {
            Dekretacja = new Dekretacja(schemas.FirstOrDefault(s => s.IsDefault && s.Operation == Operation), Kontrahent.CheckZagr());
            foreach (FakturaFAFaWiersz w in Fa.FaWiersz)
            {
                // The default is looked up again for each line, so a line with no phrase match
                // falls back to it, and it may be null.
                FASchema faSchema = schemas.FirstOrDefault(s => s.IsDefault && s.Operation == Operation);
                // The line's P_7 text is the only input the phrase matching sees.
                string note = w.P_7;

                // The scan neither stops at the first hit nor checks item.Operation, so when
                // several schemas match, the one latest in the list wins; if schemas A and then B
                // both match this line's P_7, B is used.
                foreach (var item in schemas)
                {
                    // Together the three branches accept a schema when its non-empty Phrase1
                    // matches or its non-empty Phrase2 matches. An empty phrase is never passed to
                    // Calculation.Match, so a schema with both phrases empty can only be chosen
                    // through the default lookup.
                    if (item.Phrase1 != "" && item.Phrase2 != "" && (Calculation.Match(note, item.Phrase1) || Calculation.Match(note, item.Phrase2))) {
                        faSchema = item;
                    } else if (item.Phrase1 != "" && (Calculation.Match(note, item.Phrase1))) {
                        faSchema = item;
                    } else if (item.Phrase2 != "" && (Calculation.Match(note, item.Phrase2))) {
                        faSchema = item;
                    }
                }

                // Uses the kontrahent field, the same object the Kontrahent property returns; a
                // null faSchema is passed to the constructor as it is.
                w.Dekret = new Dekretacja(faSchema, kontrahent.CheckZagr());
            }
        }
        #region Uniwersalizacja klas
        /// <summary>
        /// Netto wynika z P_15 i VAT, więc sprawdzany jest tylko kurs faktury w walucie obcej.
        /// </summary>
        public FakturaError SelfCheck()
        {
            // Example: Waluta "EUR" with Rate.Value 0 gives InvalidRate. "EUR" with a non-zero
            // rate, "PLN", null or an empty string give None. The comparison with "PLN" is
            // case-sensitive, so "pln" counts as a foreign currency.
            return !string.IsNullOrEmpty(Waluta) && Waluta != "PLN" && Rate.Value == 0 ? FakturaError.InvalidRate : FakturaError.None;
        }

        /// <summary>
        /// A new invoice starts as NotExported; the ExportStatus setter notifies on every
        /// assignment, even of the same value.
        /// </summary>
        private FakturaStatus status = ImportJPK.DataModels.Dokumenty_JPK.Faktury.FakturaStatus.NotExported;

        public FakturaStatus ExportStatus { get { return status; }
            set { status = value;
                OnPropertyChanged();
            }
        }

        private int _Errors = 0;

        /// <summary>
        /// Errors and Warnings pass their names to OnPropertyChanged as string literals, matching
        /// what CallerMemberName would supply; keep the strings in step if the properties are
        /// renamed.
        /// </summary>
        public int Errors {
            get
            {
                return _Errors;
            }
            set
            {
                _Errors = value;
                OnPropertyChanged("Errors");

            }
        }

        /// <summary>
        /// Backing field for Warnings, starting at 0 like _Errors.
        /// </summary>
        private int _Warnings = 0;
        public int Warnings
        {
            get
            {
                return _Warnings;
            }
            set
            {
                _Warnings = value;
                OnPropertyChanged("Warnings");

            }
        }

        /// <summary>
        /// Fills Vat and Brutto on each line and returns the sum of the line VAT amounts. The rate
        /// text is read by dropping the last character of P_12 and parsing the rest as an integer
        /// percentage. Lines are changed in place, so this method has side effects beyond its
        /// return value.
        /// </summary>
        private double SumVat()
        {
            double vat = 0;
            foreach (var w in this.Fa.FaWiersz)
            {
                if (w.P_12 != null && (w.P_12?.ToLower() != "zw" || w.P_12?.ToLower() != "np")) {
                    // Example: "23%" becomes "23". An empty P_12 makes Substring throw, because
                    // the requested length would be -1.
                    var vatstr = w.P_12?.Substring(0, w.P_12.Length - 1);
                    // The parse result is not checked, so any remainder that is not an integer
                    // leaves vatRate at 0; for example "bp" becomes "b", and the line gets 0 VAT
                    // with Brutto equal to P_11.
                    int.TryParse(vatstr, out int vatRate);
                    // Example: P_11 = 200 at rate 8 gives 200 * 8 / 100 = 16, which passes through
                    // Calculation.TwoDecimal before it is stored on the line and added to the
                    // total.
                    w.Vat = Calculation.TwoDecimal((w.P_11 * vatRate / 100));
                    w.Brutto = w.Vat + w.P_11;
                    vat += w.Vat;
                }
                else if (w.P_12 == null)
                {
                    // A line without a rate is marked "bp", takes the invoice-level Fa.P_13_11 as
                    // its gross value, and adds nothing to the returned VAT. Because P_12 is
                    // rewritten, a second call sends this line through the first branch, where
                    // "bp" parses to rate 0 and Brutto is recomputed from P_11.
                    w.P_12 = "bp";
                    w.Brutto = Fa.P_13_11;
                    w.Vat = 0;
                }
                    
            }
            return vat;
        }

        

        /// <summary>
        /// Used for correction invoices. Lines are taken in consecutive pairs (0,1), (2,3) and so
        /// on, and each pair adds the VAT on the difference of its two P_11 values at the rate of
        /// the pair's first line. Unlike SumVat, it does not write to the lines.
        /// </summary>
        private double SumVatKor()
        {
            double vat = 0;
            // o steps by 2 and the bound uses integer division. With 4 lines, pairs start at 0 and
            // 2, and the loop stops at o = 4 because 4/2 = 2 is not below 4/2 = 2. With 5 lines
            // the fifth line is left out, and with 0 or 1 line no pair is summed and the result is
            // 0.
            for (int o = 0; o / 2 < (this.Fa.FaWiersz.Count / 2); o += 2) {
                // When P_12 is null, the null-conditional skips the whole Substring call,
                // including its Length argument. vatstr is then null, TryParse fails, and the
                // pair's rate is 0.
                var vatstr = Fa.FaWiersz[o].P_12?.Substring(0, Fa.FaWiersz[o].P_12.Length - 1);
                int.TryParse(vatstr, out int vatRate);
                vat += Calculation.TwoDecimal(((Fa.FaWiersz[o].P_11 - Fa.FaWiersz[o + 1].P_11) * vatRate / 100));
            }
            return vat;
        }

        /// <summary>
        /// Run it only after Fa and its lines are filled. Each call overwrites Vat and Netto and,
        /// through SumVat, also the per-line Vat, Brutto and possibly P_12.
        /// </summary>
        public void CalculateCost()
        {
            // Only the exact text "KOR" selects the paired correction sum, and its result is
            // negated before it is stored; any other value, including null, uses SumVat.
            if(this.Fa.RodzajFaktury == "KOR"){
                this.Vat = -SumVatKor();
            }
            else this.Vat = SumVat();
            // Netto is what remains of Fa.P_15 after VAT: P_15 = 123 with Vat = 23 gives Netto =
            // 100. For a correction with Vat = -4.6, Netto = P_15 + 4.6.
            this.Netto = this.Fa.P_15 - this.Vat;
        }
        #endregion
    }

    /// <summary>
    /// Header element of the invoice: plain data with no logic, reached only through the root's
    /// Naglowek property.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaNaglowek
    {

        private FakturaNaglowekKodFormularza kodFormularzaField;

        private string wariantFormularzaField;

        /// <summary>
        /// A non-nullable DateTime, so XmlSerializer always writes it; if never set, it holds
        /// DateTime.MinValue.
        /// </summary>
        private System.DateTime dataWytworzeniaFaField;

        private string systemInfoField;

        public FakturaNaglowekKodFormularza KodFormularza
        {
            get
            {
                return this.kodFormularzaField;
            }
            set
            {
                this.kodFormularzaField = value;
            }
        }

        public string WariantFormularza
        {
            get
            {
                return this.wariantFormularzaField;
            }
            set
            {
                this.wariantFormularzaField = value;
            }
        }

        public System.DateTime DataWytworzeniaFa
        {
            get
            {
                return this.dataWytworzeniaFaField;
            }
            set
            {
                this.dataWytworzeniaFaField = value;
            }
        }

        public string SystemInfo
        {
            get
            {
                return this.systemInfoField;
            }
            set
            {
                this.systemInfoField = value;
            }
        }
    }

    /// <summary>
    /// A single element that carries two XML attributes as well as text content, so it needs its
    /// own class instead of a plain string.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaNaglowekKodFormularza
    {

        private string kodSystemowyField;

        private string wersjaSchemyField;

        private string valueField;

        /// <summary>
        /// XmlAttribute maps the lower-case property names literally, as attributes named
        /// kodSystemowy and wersjaSchemy on the KodFormularza element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string kodSystemowy
        {
            get
            {
                return this.kodSystemowyField;
            }
            set
            {
                this.kodSystemowyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string wersjaSchemy
        {
            get
            {
                return this.wersjaSchemyField;
            }
            set
            {
                this.wersjaSchemyField = value;
            }
        }

        /// <summary>
        /// XmlText makes Value the element's own text content rather than a child element.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    /// <summary>
    /// Data for the Podmiot1 element. It has the same party shape as the other party classes, plus
    /// PrefiksPodatnika and StatusInfoPodatnika, which only this class carries.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot1
    {

        private string prefiksPodatnikaField;

        private string nrEORIField;

        private FakturaPodmiot1DaneIdentyfikacyjne daneIdentyfikacyjneField;

        private FakturaPodmiot1Adres adresField;

        private FakturaPodmiot1AdresKoresp adresKorespField;

        private FakturaPodmiot1DaneKontaktowe[] daneKontaktoweField;

        private string statusInfoPodatnikaField;

        public string PrefiksPodatnika
        {
            get
            {
                return this.prefiksPodatnikaField;
            }
            set
            {
                this.prefiksPodatnikaField = value;
            }
        }

        public string NrEORI
        {
            get
            {
                return this.nrEORIField;
            }
            set
            {
                this.nrEORIField = value;
            }
        }

        public FakturaPodmiot1DaneIdentyfikacyjne DaneIdentyfikacyjne
        {
            get
            {
                return this.daneIdentyfikacyjneField;
            }
            set
            {
                this.daneIdentyfikacyjneField = value;
            }
        }

        public FakturaPodmiot1Adres Adres
        {
            get
            {
                return this.adresField;
            }
            set
            {
                this.adresField = value;
            }
        }

        public FakturaPodmiot1AdresKoresp AdresKoresp
        {
            get
            {
                return this.adresKorespField;
            }
            set
            {
                this.adresKorespField = value;
            }
        }

        /// <summary>
        /// Each contact entry is written as its own DaneKontaktowe element in sequence, not inside
        /// a wrapping array element; every party class here uses the same mapping.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DaneKontaktowe")]
        public FakturaPodmiot1DaneKontaktowe[] DaneKontaktowe
        {
            get
            {
                return this.daneKontaktoweField;
            }
            set
            {
                this.daneKontaktoweField = value;
            }
        }

        public string StatusInfoPodatnika
        {
            get
            {
                return this.statusInfoPodatnikaField;
            }
            set
            {
                this.statusInfoPodatnikaField = value;
            }
        }
    }

    /// <summary>
    /// Same two fields as the other DaneIdentyfikacyjne classes, but the types are distinct, so
    /// copying identification between parties means copying NIP and Nazwa field by field.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot1DaneIdentyfikacyjne
    {

        private string nIPField;

        private string nazwaField;

        public string NIP
        {
            get
            {
                return this.nIPField;
            }
            set
            {
                this.nIPField = value;
            }
        }

        public string Nazwa
        {
            get
            {
                return this.nazwaField;
            }
            set
            {
                this.nazwaField = value;
            }
        }
    }

    /// <summary>
    /// Address element with KodKraju, two address lines and GLN, all plain strings with no
    /// validation here; it has the same members as FakturaPodmiot1AdresKoresp but is a separate
    /// type.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot1Adres
    {

        private string kodKrajuField;

        private string adresL1Field;

        private string adresL2Field;

        private string gLNField;

        public string KodKraju
        {
            get
            {
                return this.kodKrajuField;
            }
            set
            {
                this.kodKrajuField = value;
            }
        }

        public string AdresL1
        {
            get
            {
                return this.adresL1Field;
            }
            set
            {
                this.adresL1Field = value;
            }
        }

        public string AdresL2
        {
            get
            {
                return this.adresL2Field;
            }
            set
            {
                this.adresL2Field = value;
            }
        }

        public string GLN
        {
            get
            {
                return this.gLNField;
            }
            set
            {
                this.gLNField = value;
            }
        }
    }

    /// <summary>
    /// Correspondence address, identical in members to FakturaPodmiot1Adres but written under the
    /// AdresKoresp element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot1AdresKoresp
    {

        private string kodKrajuField;

        private string adresL1Field;

        private string adresL2Field;

        private string gLNField;

        public string KodKraju
        {
            get
            {
                return this.kodKrajuField;
            }
            set
            {
                this.kodKrajuField = value;
            }
        }

        public string AdresL1
        {
            get
            {
                return this.adresL1Field;
            }
            set
            {
                this.adresL1Field = value;
            }
        }

        public string AdresL2
        {
            get
            {
                return this.adresL2Field;
            }
            set
            {
                this.adresL2Field = value;
            }
        }

        public string GLN
        {
            get
            {
                return this.gLNField;
            }
            set
            {
                this.gLNField = value;
            }
        }
    }

    /// <summary>
    /// Contact entry with Email and Telefon kept as free text; nothing here checks their format.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot1DaneKontaktowe
    {

        private string emailField;

        private string telefonField;

        public string Email
        {
            get
            {
                return this.emailField;
            }
            set
            {
                this.emailField = value;
            }
        }

        public string Telefon
        {
            get
            {
                return this.telefonField;
            }
            set
            {
                this.telefonField = value;
            }
        }
    }

    /// <summary>
    /// Data for the Podmiot2 element: the same party shape as Podmiot1, with NrKlienta and
    /// IDNabywcy in place of the prefix and status fields.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot2
    {

        private string nrEORIField;

        private FakturaPodmiot2DaneIdentyfikacyjne daneIdentyfikacyjneField;

        private FakturaPodmiot2Adres adresField;

        private FakturaPodmiot2AdresKoresp adresKorespField;

        private FakturaPodmiot2DaneKontaktowe[] daneKontaktoweField;

        private string nrKlientaField;

        private string iDNabywcyField;

        public string NrEORI
        {
            get
            {
                return this.nrEORIField;
            }
            set
            {
                this.nrEORIField = value;
            }
        }

        public FakturaPodmiot2DaneIdentyfikacyjne DaneIdentyfikacyjne
        {
            get
            {
                return this.daneIdentyfikacyjneField;
            }
            set
            {
                this.daneIdentyfikacyjneField = value;
            }
        }

        public FakturaPodmiot2Adres Adres
        {
            get
            {
                return this.adresField;
            }
            set
            {
                this.adresField = value;
            }
        }

        public FakturaPodmiot2AdresKoresp AdresKoresp
        {
            get
            {
                return this.adresKorespField;
            }
            set
            {
                this.adresKorespField = value;
            }
        }

        /// <summary>
        /// Repeated DaneKontaktowe elements without a wrapper, as on Podmiot1.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DaneKontaktowe")]
        public FakturaPodmiot2DaneKontaktowe[] DaneKontaktowe
        {
            get
            {
                return this.daneKontaktoweField;
            }
            set
            {
                this.daneKontaktoweField = value;
            }
        }

        public string NrKlienta
        {
            get
            {
                return this.nrKlientaField;
            }
            set
            {
                this.nrKlientaField = value;
            }
        }

        public string IDNabywcy
        {
            get
            {
                return this.iDNabywcyField;
            }
            set
            {
                this.iDNabywcyField = value;
            }
        }
    }

    /// <summary>
    /// Identification for Podmiot2, separate from the Podmiot1 type even though the members match.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot2DaneIdentyfikacyjne
    {

        private string nIPField;

        private string nazwaField;

        public string NIP
        {
            get
            {
                return this.nIPField;
            }
            set
            {
                this.nIPField = value;
            }
        }

        public string Nazwa
        {
            get
            {
                return this.nazwaField;
            }
            set
            {
                this.nazwaField = value;
            }
        }
    }

    /// <summary>
    /// Address of Podmiot2, with the same four string members as the other Adres classes.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot2Adres
    {

        private string kodKrajuField;

        private string adresL1Field;

        private string adresL2Field;

        private string gLNField;

        public string KodKraju
        {
            get
            {
                return this.kodKrajuField;
            }
            set
            {
                this.kodKrajuField = value;
            }
        }

        public string AdresL1
        {
            get
            {
                return this.adresL1Field;
            }
            set
            {
                this.adresL1Field = value;
            }
        }

        public string AdresL2
        {
            get
            {
                return this.adresL2Field;
            }
            set
            {
                this.adresL2Field = value;
            }
        }

        public string GLN
        {
            get
            {
                return this.gLNField;
            }
            set
            {
                this.gLNField = value;
            }
        }
    }

    /// <summary>
    /// Correspondence address of Podmiot2, with the same members as its Adres.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot2AdresKoresp
    {

        private string kodKrajuField;

        private string adresL1Field;

        private string adresL2Field;

        private string gLNField;

        public string KodKraju
        {
            get
            {
                return this.kodKrajuField;
            }
            set
            {
                this.kodKrajuField = value;
            }
        }

        public string AdresL1
        {
            get
            {
                return this.adresL1Field;
            }
            set
            {
                this.adresL1Field = value;
            }
        }

        public string AdresL2
        {
            get
            {
                return this.adresL2Field;
            }
            set
            {
                this.adresL2Field = value;
            }
        }

        public string GLN
        {
            get
            {
                return this.gLNField;
            }
            set
            {
                this.gLNField = value;
            }
        }
    }

    /// <summary>
    /// Contact entry of Podmiot2 with Email and Telefon as free text.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot2DaneKontaktowe
    {

        private string emailField;

        private string telefonField;

        public string Email
        {
            get
            {
                return this.emailField;
            }
            set
            {
                this.emailField = value;
            }
        }

        public string Telefon
        {
            get
            {
                return this.telefonField;
            }
            set
            {
                this.telefonField = value;
            }
        }
    }

    /// <summary>
    /// One instance per entry of Faktura.Podmiot3, each written as its own Podmiot3 element. It
    /// adds Rola, Udzial and NrKlienta, with Udzial held as text, not as a number.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot3
    {

        private string iDNabywcyField;

        private string nrEORIField;

        private FakturaPodmiot3DaneIdentyfikacyjne daneIdentyfikacyjneField;

        private FakturaPodmiot3Adres adresField;

        private FakturaPodmiot3AdresKoresp adresKorespField;

        private FakturaPodmiot3DaneKontaktowe[] daneKontaktoweField;

        private string rolaField;

        private string udzialField;

        private string nrKlientaField;

        public string IDNabywcy
        {
            get
            {
                return this.iDNabywcyField;
            }
            set
            {
                this.iDNabywcyField = value;
            }
        }

        public string NrEORI
        {
            get
            {
                return this.nrEORIField;
            }
            set
            {
                this.nrEORIField = value;
            }
        }

        public FakturaPodmiot3DaneIdentyfikacyjne DaneIdentyfikacyjne
        {
            get
            {
                return this.daneIdentyfikacyjneField;
            }
            set
            {
                this.daneIdentyfikacyjneField = value;
            }
        }

        public FakturaPodmiot3Adres Adres
        {
            get
            {
                return this.adresField;
            }
            set
            {
                this.adresField = value;
            }
        }

        public FakturaPodmiot3AdresKoresp AdresKoresp
        {
            get
            {
                return this.adresKorespField;
            }
            set
            {
                this.adresKorespField = value;
            }
        }

        /// <summary>
        /// Repeated DaneKontaktowe elements without a wrapper, as on the other parties.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DaneKontaktowe")]
        public FakturaPodmiot3DaneKontaktowe[] DaneKontaktowe
        {
            get
            {
                return this.daneKontaktoweField;
            }
            set
            {
                this.daneKontaktoweField = value;
            }
        }

        public string Rola
        {
            get
            {
                return this.rolaField;
            }
            set
            {
                this.rolaField = value;
            }
        }

        public string Udzial
        {
            get
            {
                return this.udzialField;
            }
            set
            {
                this.udzialField = value;
            }
        }

        public string NrKlienta
        {
            get
            {
                return this.nrKlientaField;
            }
            set
            {
                this.nrKlientaField = value;
            }
        }
    }

    /// <summary>
    /// Identification for a Podmiot3 entry, with NIP and Nazwa as plain strings.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot3DaneIdentyfikacyjne
    {

        private string nIPField;

        private string nazwaField;

        public string NIP
        {
            get
            {
                return this.nIPField;
            }
            set
            {
                this.nIPField = value;
            }
        }

        public string Nazwa
        {
            get
            {
                return this.nazwaField;
            }
            set
            {
                this.nazwaField = value;
            }
        }
    }

    /// <summary>
    /// Address of a Podmiot3 entry, with the same four string members as the other Adres classes.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot3Adres
    {

        private string kodKrajuField;

        private string adresL1Field;

        private string adresL2Field;

        private string gLNField;

        public string KodKraju
        {
            get
            {
                return this.kodKrajuField;
            }
            set
            {
                this.kodKrajuField = value;
            }
        }

        public string AdresL1
        {
            get
            {
                return this.adresL1Field;
            }
            set
            {
                this.adresL1Field = value;
            }
        }

        public string AdresL2
        {
            get
            {
                return this.adresL2Field;
            }
            set
            {
                this.adresL2Field = value;
            }
        }

        public string GLN
        {
            get
            {
                return this.gLNField;
            }
            set
            {
                this.gLNField = value;
            }
        }
    }

    /// <summary>
    /// Correspondence address of a Podmiot3 entry, with the same members as its Adres.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot3AdresKoresp
    {

        private string kodKrajuField;

        private string adresL1Field;

        private string adresL2Field;

        private string gLNField;

        public string KodKraju
        {
            get
            {
                return this.kodKrajuField;
            }
            set
            {
                this.kodKrajuField = value;
            }
        }

        public string AdresL1
        {
            get
            {
                return this.adresL1Field;
            }
            set
            {
                this.adresL1Field = value;
            }
        }

        public string AdresL2
        {
            get
            {
                return this.adresL2Field;
            }
            set
            {
                this.adresL2Field = value;
            }
        }

        public string GLN
        {
            get
            {
                return this.gLNField;
            }
            set
            {
                this.gLNField = value;
            }
        }
    }

    /// <summary>
    /// Contact entry of a Podmiot3 entry with Email and Telefon as free text.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiot3DaneKontaktowe
    {

        private string emailField;

        private string telefonField;

        public string Email
        {
            get
            {
                return this.emailField;
            }
            set
            {
                this.emailField = value;
            }
        }

        public string Telefon
        {
            get
            {
                return this.telefonField;
            }
            set
            {
                this.telefonField = value;
            }
        }
    }

    /// <summary>
    /// Data for the PodmiotUpowazniony element: the common party shape, with RolaPU as its only
    /// extra member.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiotUpowazniony
    {

        private string nrEORIField;

        private FakturaPodmiotUpowaznionyDaneIdentyfikacyjne daneIdentyfikacyjneField;

        private FakturaPodmiotUpowaznionyAdres adresField;

        private FakturaPodmiotUpowaznionyAdresKoresp adresKorespField;

        private FakturaPodmiotUpowaznionyDaneKontaktowe[] daneKontaktoweField;

        private string rolaPUField;

        public string NrEORI
        {
            get
            {
                return this.nrEORIField;
            }
            set
            {
                this.nrEORIField = value;
            }
        }

        public FakturaPodmiotUpowaznionyDaneIdentyfikacyjne DaneIdentyfikacyjne
        {
            get
            {
                return this.daneIdentyfikacyjneField;
            }
            set
            {
                this.daneIdentyfikacyjneField = value;
            }
        }

        public FakturaPodmiotUpowaznionyAdres Adres
        {
            get
            {
                return this.adresField;
            }
            set
            {
                this.adresField = value;
            }
        }

        public FakturaPodmiotUpowaznionyAdresKoresp AdresKoresp
        {
            get
            {
                return this.adresKorespField;
            }
            set
            {
                this.adresKorespField = value;
            }
        }

        /// <summary>
        /// Repeated DaneKontaktowe elements without a wrapper, matching the other party classes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DaneKontaktowe")]
        public FakturaPodmiotUpowaznionyDaneKontaktowe[] DaneKontaktowe
        {
            get
            {
                return this.daneKontaktoweField;
            }
            set
            {
                this.daneKontaktoweField = value;
            }
        }

        public string RolaPU
        {
            get
            {
                return this.rolaPUField;
            }
            set
            {
                this.rolaPUField = value;
            }
        }
    }

    /// <summary>
    /// Identification for PodmiotUpowazniony, a type separate from the other parties'
    /// identification classes.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiotUpowaznionyDaneIdentyfikacyjne
    {

        private string nIPField;

        private string nazwaField;

        public string NIP
        {
            get
            {
                return this.nIPField;
            }
            set
            {
                this.nIPField = value;
            }
        }

        public string Nazwa
        {
            get
            {
                return this.nazwaField;
            }
            set
            {
                this.nazwaField = value;
            }
        }
    }

    /// <summary>
    /// Address of PodmiotUpowazniony, with the same four string members as the other Adres classes.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiotUpowaznionyAdres
    {

        private string kodKrajuField;

        private string adresL1Field;

        private string adresL2Field;

        private string gLNField;

        public string KodKraju
        {
            get
            {
                return this.kodKrajuField;
            }
            set
            {
                this.kodKrajuField = value;
            }
        }

        public string AdresL1
        {
            get
            {
                return this.adresL1Field;
            }
            set
            {
                this.adresL1Field = value;
            }
        }

        public string AdresL2
        {
            get
            {
                return this.adresL2Field;
            }
            set
            {
                this.adresL2Field = value;
            }
        }

        public string GLN
        {
            get
            {
                return this.gLNField;
            }
            set
            {
                this.gLNField = value;
            }
        }
    }

    /// <summary>
    /// Correspondence address of PodmiotUpowazniony, the last nested type, with the same members as
    /// its Adres.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiotUpowaznionyAdresKoresp
    {

        private string kodKrajuField;

        private string adresL1Field;

        private string adresL2Field;

        private string gLNField;

        public string KodKraju
        {
            get
            {
                return this.kodKrajuField;
            }
            set
            {
                this.kodKrajuField = value;
            }
        }

        public string AdresL1
        {
            get
            {
                return this.adresL1Field;
            }
            set
            {
                this.adresL1Field = value;
            }
        }

        public string AdresL2
        {
            get
            {
                return this.adresL2Field;
            }
            set
            {
                this.adresL2Field = value;
            }
        }

        public string GLN
        {
            get
            {
                return this.gLNField;
            }
            set
            {
                this.gLNField = value;
            }
        }
    }
}
