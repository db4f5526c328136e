/*
 * Maps one invoice section of a KSeF XML document onto plain C# objects that
 * System.Xml.Serialization.XmlSerializer reads and writes. FakturaFA is the root of the object
 * graph. Its properties hold header values, the FaWiersz list, and nested objects such as
 * Adnotacje, DaneFaKorygowanej, the Podmiot parties, the advance entries and Rozliczenie, each
 * typed by a class further down. Data moves only through public read/write properties:
 * deserializing calls the setters and serializing reads the getters. Apart from two property
 * initializers, the only behaviour beyond storage is the P_12 setter on FakturaFAFaWiersz, which
 * rewrites the rate text on every assignment, including during deserialization.
 */
namespace ImportJPK.DataModels.KSeF {
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Holds two contact strings exactly as assigned, with no format check. A null one produces no
    /// element when written.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaPodmiotUpowaznionyDaneKontaktowe {
        
        private string emailPUField;
        
        private string telefonPUField;
        
        public string EmailPU {
            get {
                return this.emailPUField;
            }
            set {
                this.emailPUField = value;
            }
        }
        
        public string TelefonPU {
            get {
                return this.telefonPUField;
            }
            set {
                this.telefonPUField = value;
            }
        }
    }

    /// <summary>
    /// Simple header values use auto-properties, while nested and repeated parts use explicit
    /// properties over private fields; both forms behave the same for the serializer. No XmlElement
    /// here sets an Order, so reordering property declarations can change the order of the written
    /// elements.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFA {

        /// <summary>
        /// These private fields back only the explicitly written properties below. XmlSerializer
        /// skips private fields, so it reaches this state only through the matching public
        /// property.
        /// </summary>
        private FakturaFAAdnotacje adnotacjeField;

        private string rodzajFakturyField;

        private string przyczynaKorektyField;

        private string typKorektyField;

        private FakturaFADaneFaKorygowanej[] daneFaKorygowanejField;

        private string okresFaKorygowanejField;

        private string nrFaKorygowanyField;

        private FakturaFAPodmiot2K[] podmiot2KField;

        private string p_15ZKField;

        /// <summary>
        /// Unlike the string fields around it, this double starts at 0 rather than null. Its
        /// property is therefore always written, as 0 when never assigned.
        /// </summary>
        private double kursWalutyZKField;

        private FakturaFAZaliczkaCzesciowa[] zaliczkaCzesciowaField;

        private string fpField;

        private string tpField;

        private FakturaFADodatkowyOpis[] dodatkowyOpisField;

        private FakturaFAFakturaZaliczkowa[] fakturaZaliczkowaField;

        private string zwrotAkcyzyField;

        /// <summary>
        /// Stays null until assigned, or until deserialization meets FaWiersz elements. Code that
        /// walks the entries has to expect null on a freshly constructed object.
        /// </summary>
        private System.Collections.Generic.List<FakturaFAFaWiersz> faWierszField;

        private FakturaFARozliczenie rozliczenieField;

        private FakturaFAPlatnosc platnoscField;

        private FakturaFAWarunkiTransakcji warunkiTransakcjiField;

        private FakturaFAZamowienie zamowienieField;

        /// <summary>
        /// A plain string with no format check. When null, no KodWaluty element is written.
        /// </summary>
        public string KodWaluty
        {
            get;
            set;
        }

        /// <summary>
        /// With DataType date only the date part is written, as year-month-day, and any time of day
        /// is dropped. A never-set value is DateTime.MinValue and is written as 0001-01-01, because
        /// a DateTime cannot be omitted the way a null string can.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime P_1
        {
            get;
            set;
        }

    /// <summary>
    /// P_1M and P_2 are plain strings taken as given; a null one leaves its element out.
    /// </summary>
    public string P_1M { get; set; }

    public string P_2 { get; set; }

    /// <summary>
    /// Each array item is written as its own WZ element directly inside this section, with no
    /// wrapper element. On read, each WZ element becomes one entry, in document order, and a null
    /// array writes nothing.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("WZ")]
    public string[] WZ { get; set; }

    // Data dostawy
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime P_6
    {
        get;
        set;
    }

    /// <summary>
    /// In the numbered groups below, suffixes 1 to 4 each pair two doubles with a string ending in
    /// W, suffix 5 has only the two doubles, 6_1 to 6_3 and 7 to 10 are strings, and 11 is a
    /// double. The doubles are always written, as 0 when unset, while the strings appear only when
    /// non-null. Text that does not parse as an XML number in a double element makes
    /// deserialization throw.
    /// </summary>
    public double P_13_1 { get; set; }
    public double P_14_1 { get; set; }
    public string P_14_1W { get; set; }


    public double P_13_2 { get; set; }
    public double P_14_2 { get; set; }
    public string P_14_2W { get; set; }


    public double P_13_3 { get; set; }
    public double P_14_3 { get; set; }
    public string P_14_3W { get; set; }

    public double P_13_4 { get; set; }
    public double P_14_4 { get; set; }
    public string P_14_4W { get; set; }

    public double P_13_5 { get; set; }
    public double P_14_5 { get; set; }

    public string P_13_6_1 { get; set; }
    public string P_13_6_2 { get; set; }
    public string P_13_6_3 { get; set; }

    public string P_13_7 { get; set; }
    public string P_13_8 { get; set; }
    public string P_13_9 { get; set; }
    public string P_13_10 { get; set; }

    public double P_13_11 { get; set; }

    /// <summary>
    /// A double like the numbered amounts above, so it is written even when unset, as 0. Nothing in
    /// this class totals the FaWiersz entries into it.
    /// </summary>
    public double P_15 { get; set; }

    /// <summary>
    /// Stored as a double, unlike the string KursWalutyZW on FakturaFAZaliczkaCzesciowa. Its text
    /// is therefore parsed on read and re-formatted on write, not kept verbatim.
    /// </summary>
    public double KursWalutyZ { get; set; }


    /// <summary>
    /// A single nested object, not an array. When it is null the whole Adnotacje element is left
    /// out; when present, its own members follow the same rule that null omits the element.
    /// </summary>
    public FakturaFAAdnotacje Adnotacje {
        get {
            return this.adnotacjeField;
        }
        set {
            this.adnotacjeField = value;
        }
    }

    /// <summary>
    /// The initializer also runs when XmlSerializer constructs the object. If the XML has no
    /// TypeShort element the value stays "FVS", and a TypeShort element in the input overwrites it.
    /// Being public and not ignored, it is written as an element too.
    /// </summary>
    public string TypeShort { get; set; } = "FVS"; // Shortcut for type usage in application

    /// <summary>
    /// Kept as free text; nothing here restricts it to particular codes or ties it to TypKorekty or
    /// PrzyczynaKorekty.
    /// </summary>
    public string RodzajFaktury {
        get {
            return this.rodzajFakturyField;
        }
        set {
            this.rodzajFakturyField = value;
        }
    }

    public string PrzyczynaKorekty {
        get {
            return this.przyczynaKorektyField;
        }
        set {
            this.przyczynaKorektyField = value;
        }
    }

    public string TypKorekty {
        get {
            return this.typKorektyField;
        }
        set {
            this.typKorektyField = value;
        }
    }

    /// <summary>
    /// Repeats as sibling DaneFaKorygowanej elements with no wrapper, one per array item in
    /// document order. A null array writes none.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("DaneFaKorygowanej")]
    public FakturaFADaneFaKorygowanej[] DaneFaKorygowanej {
        get {
            return this.daneFaKorygowanejField;
        }
        set {
            this.daneFaKorygowanejField = value;
        }
    }

    /// <summary>
    /// OkresFaKorygowanej and NrFaKorygowany are strings held apart from the DaneFaKorygowanej
    /// entries. Nothing here keeps them consistent with those entries.
    /// </summary>
    public string OkresFaKorygowanej {
        get {
            return this.okresFaKorygowanejField;
        }
        set {
            this.okresFaKorygowanejField = value;
        }
    }

    public string NrFaKorygowany {
        get {
            return this.nrFaKorygowanyField;
        }
        set {
            this.nrFaKorygowanyField = value;
        }
    }

    /// <summary>
    /// A single object, whereas Podmiot2K below is an array. So only one Podmiot1K element is read
    /// into this property, while any number of Podmiot2K elements are kept.
    /// </summary>
    public FakturaFAPodmiot1K Podmiot1K {
        get;
        set;
    }

    /// <summary>
    /// Each array item becomes its own Podmiot2K element directly in this section. On read, the
    /// entries keep their document order.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Podmiot2K")]
    public FakturaFAPodmiot2K[] Podmiot2K {
        get {
            return this.podmiot2KField;
        }
        set {
            this.podmiot2KField = value;
        }
    }

    /// <summary>
    /// Kept as a string, while the neighbouring KursWalutyZK is a double. This one is passed
    /// through as text; the rate is parsed and re-formatted.
    /// </summary>
    public string P_15ZK {
        get {
            return this.p_15ZKField;
        }
        set {
            this.p_15ZKField = value;
        }
    }

    public double KursWalutyZK {
        get {
            return this.kursWalutyZKField;
        }
        set {
            this.kursWalutyZKField = value;
        }
    }

    /// <summary>
    /// Repeats once per array item as ZaliczkaCzesciowa elements without a wrapper. A null array
    /// writes none.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("ZaliczkaCzesciowa")]
    public FakturaFAZaliczkaCzesciowa[] ZaliczkaCzesciowa {
        get {
            return this.zaliczkaCzesciowaField;
        }
        set {
            this.zaliczkaCzesciowaField = value;
        }
    }

    /// <summary>
    /// FP and TP are strings stored as assigned, with no conversion or check.
    /// </summary>
    public string FP {
        get {
            return this.fpField;
        }
        set {
            this.fpField = value;
        }
    }

    public string TP {
        get {
            return this.tpField;
        }
        set {
            this.tpField = value;
        }
    }

    /// <summary>
    /// Each item is written as its own DodatkowyOpis element. Entries with the same Klucz are kept
    /// as separate items, not merged.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("DodatkowyOpis")]
    public FakturaFADodatkowyOpis[] DodatkowyOpis {
        get {
            return this.dodatkowyOpisField;
        }
        set {
            this.dodatkowyOpisField = value;
        }
    }
    
    /// <summary>
    /// Repeats once per array item as FakturaZaliczkowa elements. A null array writes none.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("FakturaZaliczkowa")]
    public FakturaFAFakturaZaliczkowa[] FakturaZaliczkowa {
        get {
            return this.fakturaZaliczkowaField;
        }
        set {
            this.fakturaZaliczkowaField = value;
        }
    }

    public string ZwrotAkcyzy {
        get {
            return this.zwrotAkcyzyField;
        }
        set {
            this.zwrotAkcyzyField = value;
        }
    }

    /// <summary>
    /// Every FaWiersz element in the input is added to this list in document order. Each entry's
    /// P_12 setter runs as it is read, so rates arrive already rewritten.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("FaWiersz")]
    public System.Collections.Generic.List<FakturaFAFaWiersz> FaWiersz {
        get {
            return this.faWierszField;
        }
        set {
            this.faWierszField = value;
        }
    }

    /// <summary>
    /// Like TypeShort, this initial value survives deserialization unless the input has a
    /// RejestrVat element, and it is written out as an element as well.
    /// </summary>
    public string RejestrVat { get; set; } = "Sprzedaż";

    /// <summary>
    /// Rozliczenie, Platnosc, WarunkiTransakcji and Zamowienie are single nested objects that stay
    /// null until assigned. A null one writes no element.
    /// </summary>
    public FakturaFARozliczenie Rozliczenie {
        get {
            return this.rozliczenieField;
        }
        set {
            this.rozliczenieField = value;
        }
    }

    public FakturaFAPlatnosc Platnosc {
        get {
            return this.platnoscField;
        }
        set {
            this.platnoscField = value;
        }
    }

    public FakturaFAWarunkiTransakcji WarunkiTransakcji {
        get {
            return this.warunkiTransakcjiField;
        }
        set {
            this.warunkiTransakcjiField = value;
        }
    }

    public FakturaFAZamowienie Zamowienie {
        get {
            return this.zamowienieField;
        }
        set {
            this.zamowienieField = value;
        }
    }
}
    /// <summary>
    /// P_16, P_17, P_18, P_18A and P_23 are strings passed through as given. Zwolnienie,
    /// NoweSrodkiTransportu and PMarzy are nested objects that appear in the output only when
    /// non-null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFAAdnotacje {
    
    private string p_16Field;
    
    private string p_17Field;
    
    private string p_18Field;
    
    private string p_18AField;
    
    private FakturaFAAdnotacjeZwolnienie zwolnienieField;
    
    private FakturaFAAdnotacjeNoweSrodkiTransportu noweSrodkiTransportuField;
    
    private string p_23Field;
    
    private FakturaFAAdnotacjePMarzy pMarzyField;
    
    public string P_16 {
        get {
            return this.p_16Field;
        }
        set {
            this.p_16Field = value;
        }
    }
    
    public string P_17 {
        get {
            return this.p_17Field;
        }
        set {
            this.p_17Field = value;
        }
    }
    
    public string P_18 {
        get {
            return this.p_18Field;
        }
        set {
            this.p_18Field = value;
        }
    }
    
    public string P_18A {
        get {
            return this.p_18AField;
        }
        set {
            this.p_18AField = value;
        }
    }
    
    public FakturaFAAdnotacjeZwolnienie Zwolnienie {
        get {
            return this.zwolnienieField;
        }
        set {
            this.zwolnienieField = value;
        }
    }
    
    public FakturaFAAdnotacjeNoweSrodkiTransportu NoweSrodkiTransportu {
        get {
            return this.noweSrodkiTransportuField;
        }
        set {
            this.noweSrodkiTransportuField = value;
        }
    }
    
    public string P_23 {
        get {
            return this.p_23Field;
        }
        set {
            this.p_23Field = value;
        }
    }
    
    public FakturaFAAdnotacjePMarzy PMarzy {
        get {
            return this.pMarzyField;
        }
        set {
            this.pMarzyField = value;
        }
    }
}

/// <summary>
/// Two independent strings. Setting one does not clear the other, so both can be written together.
/// </summary>
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
public class FakturaFAAdnotacjeZwolnienie {
    public string P_19 {
        get;
        set;
    }
    
    public string P_19A {
        get;
        set;
    }
}

/// <summary>
/// P_22 and P_42_5 are single strings, while NowySrodekTransportu repeats once per array item as
/// sibling elements without a wrapper.
/// </summary>
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
public class FakturaFAAdnotacjeNoweSrodkiTransportu {

    private FakturaFAAdnotacjeNoweSrodkiTransportuNowySrodekTransportu[] nowySrodekTransportuField;

    public string P_22 {
        get;
        set;
    }
    
    public string P_42_5 {
        get;
        set;
    }
    
    [System.Xml.Serialization.XmlElementAttribute("NowySrodekTransportu")]
    public FakturaFAAdnotacjeNoweSrodkiTransportuNowySrodekTransportu[] NowySrodekTransportu {
        get {
            return this.nowySrodekTransportuField;
        }
        set {
            this.nowySrodekTransportuField = value;
        }
    }
}

/// <summary>
/// One entry per item of the parent's NowySrodekTransportu array. P_22A is the only value type
/// here, so it is always written, as 0001-01-01 when never set. Each string is written only when
/// non-null.
/// </summary>
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
public class FakturaFAAdnotacjeNoweSrodkiTransportuNowySrodekTransportu {

    private System.DateTime p_22AField;

    private string p_NrWierszaNSTField;

    private string p_22BMKField;

    private string p_22BMDField;

    private string p_22BKField;

    private string p_22BNRField;

    private string p_22BRPField;

    private string p_22BField;

    private string p_22B1Field;

    private string p_22BTField;

    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime P_22A {
        get {
            return this.p_22AField;
        }
        set {
            this.p_22AField = value;
        }
    }
    
    public string P_NrWierszaNST {
        get {
            return this.p_NrWierszaNSTField;
        }
        set {
            this.p_NrWierszaNSTField = value;
        }
    }
    
    public string P_22BMK {
        get {
            return this.p_22BMKField;
        }
        set {
            this.p_22BMKField = value;
        }
    }
    
    public string P_22BMD {
        get {
            return this.p_22BMDField;
        }
        set {
            this.p_22BMDField = value;
        }
    }
    
    public string P_22BK {
        get {
            return this.p_22BKField;
        }
        set {
            this.p_22BKField = value;
        }
    }
    
    public string P_22BNR {
        get {
            return this.p_22BNRField;
        }
        set {
            this.p_22BNRField = value;
        }
    }
    
    public string P_22BRP {
        get {
            return this.p_22BRPField;
        }
        set {
            this.p_22BRPField = value;
        }
    }
    
    public string P_22B {
        get {
            return this.p_22BField;
        }
        set {
            this.p_22BField = value;
        }
    }
    
    public string P_22B1 {
        get {
            return this.p_22B1Field;
        }
        set {
            this.p_22B1Field = value;
        }
    }
    
    public string P_22BT {
        get {
            return this.p_22BTField;
        }
        set {
            this.p_22BTField = value;
        }
    }
}

/// <summary>
/// Two strings with no link enforced between them; either can be set alone.
/// </summary>
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
public class FakturaFAAdnotacjePMarzy {
    
    private string p_PMarzyField;
    
    private string p_PMarzy_2Field;
    
    public string P_PMarzy {
        get {
            return this.p_PMarzyField;
        }
        set {
            this.p_PMarzyField = value;
        }
    }
    
    public string P_PMarzy_2 {
        get {
            return this.p_PMarzy_2Field;
        }
        set {
            this.p_PMarzy_2Field = value;
        }
    }
}

    /// <summary>
    /// One entry per DaneFaKorygowanej element. DataWystFaKorygowanej is date-only and always
    /// written. The three number strings are independent, so any of them can be set without the
    /// others and each null one is omitted.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFADaneFaKorygowanej {
        
        private System.DateTime dataWystFaKorygowanejField;
        
        private string nrFaKorygowanejField;
        
        private string nrKSeFField;
        
        private string nrKSeFFaKorygowanejField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DataWystFaKorygowanej {
            get {
                return this.dataWystFaKorygowanejField;
            }
            set {
                this.dataWystFaKorygowanejField = value;
            }
        }
        
        public string NrFaKorygowanej {
            get {
                return this.nrFaKorygowanejField;
            }
            set {
                this.nrFaKorygowanejField = value;
            }
        }
        
        public string NrKSeF {
            get {
                return this.nrKSeFField;
            }
            set {
                this.nrKSeFField = value;
            }
        }
        
        public string NrKSeFFaKorygowanej {
            get {
                return this.nrKSeFFaKorygowanejField;
            }
            set {
                this.nrKSeFFaKorygowanejField = value;
            }
        }
    }

    /// <summary>
    /// A null DaneIdentyfikacyjne or Adres omits that element. PrefiksPodatnika is a plain string
    /// written only when non-null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFAPodmiot1K {
        
        private string prefiksPodatnikaField;
        
        private FakturaFAPodmiot1KDaneIdentyfikacyjne daneIdentyfikacyjneField;
        
        private FakturaFAPodmiot1KAdres adresField;
        
        public string PrefiksPodatnika {
            get {
                return this.prefiksPodatnikaField;
            }
            set {
                this.prefiksPodatnikaField = value;
            }
        }
        
        public FakturaFAPodmiot1KDaneIdentyfikacyjne DaneIdentyfikacyjne {
            get {
                return this.daneIdentyfikacyjneField;
            }
            set {
                this.daneIdentyfikacyjneField = value;
            }
        }
        
        public FakturaFAPodmiot1KAdres Adres {
            get {
                return this.adresField;
            }
            set {
                this.adresField = value;
            }
        }
    }

    /// <summary>
    /// Same shape as FakturaFAPodmiot2KDaneIdentyfikacyjne but a separate type, so values move
    /// between them only property by property. NIP is kept as text exactly as given, with no digit
    /// or length check.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFAPodmiot1KDaneIdentyfikacyjne {
        
        private string nIPField;
        
        private string nazwaField;
        
        public string NIP {
            get {
                return this.nIPField;
            }
            set {
                this.nIPField = value;
            }
        }
        
        public string Nazwa {
            get {
                return this.nazwaField;
            }
            set {
                this.nazwaField = value;
            }
        }
    }

    /// <summary>
    /// Four strings with no format checks. It has the same shape as FakturaFAPodmiot2KAdres but is
    /// a distinct type, so instances cannot be assigned across.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFAPodmiot1KAdres {
        
        private string kodKrajuField;
        
        private string adresL1Field;
        
        private string adresL2Field;
        
        private string gLNField;
        
        public string KodKraju {
            get {
                return this.kodKrajuField;
            }
            set {
                this.kodKrajuField = value;
            }
        }
        
        public string AdresL1 {
            get {
                return this.adresL1Field;
            }
            set {
                this.adresL1Field = value;
            }
        }
        
        public string AdresL2 {
            get {
                return this.adresL2Field;
            }
            set {
                this.adresL2Field = value;
            }
        }
        
        public string GLN {
            get {
                return this.gLNField;
            }
            set {
                this.gLNField = value;
            }
        }
    }

    /// <summary>
    /// One instance per item of FakturaFA.Podmiot2K. IDNabywcy is a plain string held beside the
    /// nested identification and address objects; a null nested object omits its element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFAPodmiot2K {
        
        private FakturaFAPodmiot2KDaneIdentyfikacyjne daneIdentyfikacyjneField;
        
        private FakturaFAPodmiot2KAdres adresField;
        
        private string iDNabywcyField;
        
        public FakturaFAPodmiot2KDaneIdentyfikacyjne DaneIdentyfikacyjne {
            get {
                return this.daneIdentyfikacyjneField;
            }
            set {
                this.daneIdentyfikacyjneField = value;
            }
        }
        
        public FakturaFAPodmiot2KAdres Adres {
            get {
                return this.adresField;
            }
            set {
                this.adresField = value;
            }
        }
        
        public string IDNabywcy {
            get {
                return this.iDNabywcyField;
            }
            set {
                this.iDNabywcyField = value;
            }
        }
    }

    /// <summary>
    /// Mirrors FakturaFAPodmiot1KDaneIdentyfikacyjne. Both strings are stored as given, and a null
    /// one writes nothing.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFAPodmiot2KDaneIdentyfikacyjne {
        
        private string nIPField;
        
        private string nazwaField;
        
        public string NIP {
            get {
                return this.nIPField;
            }
            set {
                this.nIPField = value;
            }
        }
        
        public string Nazwa {
            get {
                return this.nazwaField;
            }
            set {
                this.nazwaField = value;
            }
        }
    }

    /// <summary>
    /// Mirrors FakturaFAPodmiot1KAdres, with four unchecked strings that are omitted when null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFAPodmiot2KAdres {
        
        private string kodKrajuField;
        
        private string adresL1Field;
        
        private string adresL2Field;
        
        private string gLNField;
        
        public string KodKraju {
            get {
                return this.kodKrajuField;
            }
            set {
                this.kodKrajuField = value;
            }
        }
        
        public string AdresL1 {
            get {
                return this.adresL1Field;
            }
            set {
                this.adresL1Field = value;
            }
        }
        
        public string AdresL2 {
            get {
                return this.adresL2Field;
            }
            set {
                this.adresL2Field = value;
            }
        }
        
        public string GLN {
            get {
                return this.gLNField;
            }
            set {
                this.gLNField = value;
            }
        }
    }

    /// <summary>
    /// P_6Z is date-only and always written. P_15Z and KursWalutyZW are strings, unlike the double
    /// exchange-rate properties on FakturaFA and FakturaFAFaWiersz, so their text, including its
    /// decimal separator, is kept exactly as read and not parsed.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFAZaliczkaCzesciowa {
        
        private System.DateTime p_6ZField;
        
        private string p_15ZField;
        
        private string kursWalutyZWField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime P_6Z {
            get {
                return this.p_6ZField;
            }
            set {
                this.p_6ZField = value;
            }
        }
        
        public string P_15Z {
            get {
                return this.p_15ZField;
            }
            set {
                this.p_15ZField = value;
            }
        }
        
        public string KursWalutyZW {
            get {
                return this.kursWalutyZWField;
            }
            set {
                this.kursWalutyZWField = value;
            }
        }
    }

    /// <summary>
    /// All three members are strings taken as given. A DodatkowyOpis entry with null members still
    /// writes its element, just without those children.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFADodatkowyOpis {
        
        private string nrWierszaField;
        
        private string kluczField;
        
        private string wartoscField;
        
        public string NrWiersza {
            get {
                return this.nrWierszaField;
            }
            set {
                this.nrWierszaField = value;
            }
        }
        
        public string Klucz {
            get {
                return this.kluczField;
            }
            set {
                this.kluczField = value;
            }
        }
        
        public string Wartosc {
            get {
                return this.wartoscField;
            }
            set {
                this.wartoscField = value;
            }
        }
    }

    /// <summary>
    /// Two independent strings per FakturaZaliczkowa element; a null one is omitted.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFAFakturaZaliczkowa {
        
        private string nrKSeFZNField;
        
        private string nrFaZaliczkowejField;
        
        public string NrKSeFZN {
            get {
                return this.nrKSeFZNField;
            }
            set {
                this.nrKSeFZNField = value;
            }
        }
        
        public string NrFaZaliczkowej {
            get {
                return this.nrFaZaliczkowejField;
            }
            set {
                this.nrFaZaliczkowejField = value;
            }
        }
    }

    /// <summary>
    /// P_8B, P_9A, P_11 and KursWaluty are doubles and are always written, as 0 when unset. The
    /// other schema values are strings written only when non-null, and P_6A is date-only. P_12 is
    /// the one property with logic, and Vat, Brutto and Dekret hold client-side values beside the
    /// schema fields.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFAFaWiersz {
        
        private string nrWierszaFaField;
        
        private string uU_IDField;
        
        private System.DateTime p_6AField;
        
        private string p_7Field;
        
        private string indeksField;
        
        private string gTINField;
        
        private string pKWiUField;
        
        private string cnField;
        
        private string pKOBField;
        
        private string p_8AField;
        
        private double p_8BField;
        
        private double p_9AField;
        
        private string p_9BField;
        
        private string p_10Field;
        
        private double p_11Field;
        
        private string p_11AField;
        
        private string p_11VatField;
        
        private string p_12Field;
        
        private string p_12_XIIField;

        private string p_12_Zal_15Field;

        private string kwotaAkcyzyField;

        private string gTUField;

        private string proceduraField;

        private double kursWalutyField;

        private string stanPrzedField;

        // Client side Calcs
        public double Vat { get; set; } // Wartość VAT

        /// <summary>
        /// A plain stored double, like Vat above it. Nothing in this class derives it from P_11,
        /// P_12 or Vat, and being public and not ignored it is read and written as an element too.
        /// </summary>
        public double Brutto { get; set; } // Wartość z VAT


        // Client side Dekretation
        public ImportJPK.DataModels.Dokumenty_JPK.Dekretacja Dekret { get; set; }

        /// <summary>
        /// Held as text, so values such as "01" and "1" stay distinct and nothing checks their
        /// uniqueness across entries.
        /// </summary>
        public string NrWierszaFa {
            get {
                return this.nrWierszaFaField;
            }
            set {
                this.nrWierszaFaField = value;
            }
        }
        
        public string UU_ID {
            get {
                return this.uU_IDField;
            }
            set {
                this.uU_IDField = value;
            }
        }
        
        /// <summary>
        /// Date-only, so a time of day assigned here is lost on write. An unset value is written as
        /// 0001-01-01.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime P_6A {
            get {
                return this.p_6AField;
            }
            set {
                this.p_6AField = value;
            }
        }
        
        public string P_7 {
            get {
                return this.p_7Field;
            }
            set {
                this.p_7Field = value;
            }
        }
        
        public string Indeks {
            get {
                return this.indeksField;
            }
            set {
                this.indeksField = value;
            }
        }
        
        public string GTIN {
            get {
                return this.gTINField;
            }
            set {
                this.gTINField = value;
            }
        }
        
        public string PKWiU {
            get {
                return this.pKWiUField;
            }
            set {
                this.pKWiUField = value;
            }
        }
        
        public string CN {
            get {
                return this.cnField;
            }
            set {
                this.cnField = value;
            }
        }
        
        public string PKOB {
            get {
                return this.pKOBField;
            }
            set {
                this.pKOBField = value;
            }
        }
        
        public string P_8A {
            get {
                return this.p_8AField;
            }
            set {
                this.p_8AField = value;
            }
        }
        
        /// <summary>
        /// P_8B, P_9A and P_11 are doubles, so their XML text must parse as an XML number or
        /// deserialization throws. The strings P_8A, P_9B, P_10, P_11A and P_11Vat beside them
        /// accept any text.
        /// </summary>
        public double P_8B {
            get {
                return this.p_8BField;
            }
            set {
                this.p_8BField = value;
            }
        }
        
        public double P_9A {
            get {
                return this.p_9AField;
            }
            set {
                this.p_9AField = value;
            }
        }
        
        public string P_9B {
            get {
                return this.p_9BField;
            }
            set {
                this.p_9BField = value;
            }
        }
        
        public string P_10 {
            get {
                return this.p_10Field;
            }
            set {
                this.p_10Field = value;
            }
        }
        
        public double P_11 {
            get {
                return this.p_11Field;
            }
            set {
                this.p_11Field = value;
            }
        }
        
        public string P_11A {
            get {
                return this.p_11AField;
            }
            set {
                this.p_11AField = value;
            }
        }
        
        public string P_11Vat {
            get {
                return this.p_11VatField;
            }
            set {
                this.p_11VatField = value;
            }
        }
        
        /// <summary>
        /// The rewrite runs on every assignment, including each FaWiersz read by XmlSerializer, so
        /// the getter and any later serialization return the rewritten form. Last() is the reason
        /// for the System.Linq import, and it is reached only after null and empty are excluded, so
        /// there is always a character to read. Traced: "23" ends in '3' and becomes "23%"; "8%" is
        /// kept; null stays null; " 5" is not trimmed and becomes " 5%". Because an empty rate is
        /// stored as null, no P_12 element is written for it.
        /// </summary>
        public string P_12 {
            get {
                return this.p_12Field;
            }
            set {
                // Exact, case-sensitive matches on the three codes are stored unchanged. "ZW" does
                // not match and becomes "ZW%". An empty rate is stored as null, like a missing one.
                if (value == "zw" || value == "np" || value == "bp") this.p_12Field = value;
                else if (string.IsNullOrEmpty(value)) this.p_12Field = null;
                else if (value.Last() == '%') this.p_12Field = value;
                else this.p_12Field = value + "%";
            }
        }
        
        /// <summary>
        /// P_12_XII and P_12_Zal_15 are stored unchanged, without the % handling that P_12 applies,
        /// so "23" stays "23".
        /// </summary>
        public string P_12_XII {
            get {
                return this.p_12_XIIField;
            }
            set {
                this.p_12_XIIField = value;
            }
        }
        
        public string P_12_Zal_15 {
            get {
                return this.p_12_Zal_15Field;
            }
            set {
                this.p_12_Zal_15Field = value;
            }
        }
        
        public string KwotaAkcyzy {
            get {
                return this.kwotaAkcyzyField;
            }
            set {
                this.kwotaAkcyzyField = value;
            }
        }
        
        public string GTU {
            get {
                return this.gTUField;
            }
            set {
                this.gTUField = value;
            }
        }
        
        public string Procedura {
            get {
                return this.proceduraField;
            }
            set {
                this.proceduraField = value;
            }
        }

        /// <summary>
        /// A double, so it is written as 0 when unset and must parse as an XML number on read.
        /// </summary>
        public double KursWaluty {
            get {
                return this.kursWalutyField;
            }
            set {
                this.kursWalutyField = value;
            }
        }

        public string StanPrzed {
            get {
                return this.stanPrzedField;
            }
            set {
                this.stanPrzedField = value;
            }
        }
    }

    /// <summary>
    /// Holds the Obciazenia and Odliczenia arrays beside SumaObciazen, SumaOdliczen and DoZaplaty,
    /// all as stored values. Nothing here sums the arrays into the totals, and the totals are
    /// strings, so their text is kept exactly as read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2023/06/29/12648/")]
    public class FakturaFARozliczenie {
        
        private FakturaFARozliczenieObciazenia[] obciazeniaField;
        
        private string sumaObciazenField;
        
        private FakturaFARozliczenieOdliczenia[] odliczeniaField;
        
        private string sumaOdliczenField;
        
        private string doZaplatyField;
        
        /// <summary>
        /// Each item becomes its own Obciazenia element with no wrapper, in array order; Odliczenia
        /// below works the same way. A null array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Obciazenia")]
        public FakturaFARozliczenieObciazenia[] Obciazenia {
            get {
                return this.obciazeniaField;
            }
            set {
                this.obciazeniaField = value;
            }
        }
        
        public string SumaObciazen {
            get {
                return this.sumaObciazenField;
            }
            set {
                this.sumaObciazenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Odliczenia")]
        public FakturaFARozliczenieOdliczenia[] Odliczenia {
            get {
                return this.odliczeniaField;
            }
            set {
                this.odliczeniaField = value;
            }
        }
        
        public string SumaOdliczen {
            get {
                return this.sumaOdliczenField;
            }
            set {
                this.sumaOdliczenField = value;
            }
        }
        
        public string DoZaplaty {
            get {
                return this.doZaplatyField;
            }
            set {
                this.doZaplatyField = value;
            }
        }
    }
}
