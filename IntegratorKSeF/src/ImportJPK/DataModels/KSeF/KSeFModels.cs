/*
 * Plain data classes that XmlSerializer maps to and from the Rozliczenie, Platnosc,
 * WarunkiTransakcji, Zamowienie and Stopka sections of an XML document, in the namespace set on
 * each XmlType attribute. Each class is an anonymous XML type, so its element name comes from the
 * property that holds it in a parent class, not from the class name. Class nesting mirrors element
 * nesting: FakturaFAPlatnosc holds accounts, terms and Skonto, and FakturaFAWarunkiTransakcji
 * holds Umowy, Zamowienia and Transport, which goes down to carrier and address types. No member
 * checks or converts anything: amounts, codes and identifiers stay raw text, dates are DateTime,
 * and repeated elements are arrays filled through the setters.
 */
using System;
using System.Xml.Serialization;

namespace ImportJPK.DataModels.KSeF
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFARozliczenieObciazenia {
        
        /// <summary>
        /// Kwota and Powod are written as child elements in the order the properties are declared.
        /// Kwota is a string, so the serializer copies the element text unchanged, with no decimal
        /// parsing, culture handling or rounding. A value written as "1234.50" reads back as
        /// exactly "1234.50".
        /// </summary>
        private string kwotaField;
        
        /// <summary>
        /// The XmlElement attribute sets no IsNullable flag, so a null Powod is left out of the
        /// output entirely. An empty string instead produces an empty Powod element.
        /// </summary>
        private string powodField;
        
        /// <summary>
        /// The property passes the value straight through: nothing trims, validates or normalises
        /// the text between the setter and the getter.
        /// </summary>
        public string Kwota {
            get {
                return this.kwotaField;
            }
            set {
                this.kwotaField = value;
            }
        }
        
        public string Powod {
            get {
                return this.powodField;
            }
            set {
                this.powodField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFARozliczenieOdliczenia {
        
        /// <summary>
        /// This class has the same two members as FakturaFARozliczenieObciazenia but is a separate
        /// anonymous type, tied to its own parent element. One cannot be assigned where the other
        /// is expected, so moving data between them means copying Kwota and Powod one by one.
        /// </summary>
        private string kwotaField;
        
        /// <summary>
        /// Like the other string members here, a null value makes the element disappear from the
        /// output rather than appear empty.
        /// </summary>
        private string powodField;
        
        public string Kwota {
            get {
                return this.kwotaField;
            }
            set {
                this.kwotaField = value;
            }
        }
        
        /// <summary>
        /// The property holds free text with no length or content check applied by this class.
        /// </summary>
        public string Powod {
            get {
                return this.powodField;
            }
            set {
                this.powodField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAPlatnosc {
        
        /// <summary>
        /// Zaplacono is kept as raw text. Any flag or code it carries is neither checked nor
        /// converted to bool by the serializer.
        /// </summary>
        private string zaplaconoField;
        
        /// <summary>
        /// DateTime is a value type, so an instance whose date was never set holds
        /// DateTime.MinValue. No null state exists to tell "not given" apart from a real date.
        /// </summary>
        private System.DateTime dataZaplatyField;
        
        /// <summary>
        /// Each array below is mapped with an XmlElement attribute on its property, which flattens
        /// the items into repeated sibling elements with no wrapping element around them.
        /// </summary>
        private FakturaFAPlatnoscTerminPlatnosci[] terminPlatnosciField;
        
        /// <summary>
        /// FormaPlatnosci is stored as the literal element text. Any code it holds is compared and
        /// interpreted only by the code that reads it.
        /// </summary>
        private string formaPlatnosciField;
        
        /// <summary>
        /// Entries in this array keep document order, both when the array is filled on read and
        /// when it is written back.
        /// </summary>
        private FakturaFAPlatnoscRachunekBankowy[] rachunekBankowyField;
        
        /// <summary>
        /// This array uses a distinct item type from RachunekBankowy even though both have the same
        /// members, because the two elements are separate anonymous types.
        /// </summary>
        private FakturaFAPlatnoscRachunekBankowyFaktora[] rachunekBankowyFaktoraField;
        
        /// <summary>
        /// Skonto is a single optional child object. A null value writes no Skonto element at all.
        /// </summary>
        private FakturaFAPlatnoscSkonto skontoField;
        
        public string Zaplacono {
            get {
                return this.zaplaconoField;
            }
            set {
                this.zaplaconoField = value;
            }
        }
        
        /// <summary>
        /// DataType="date" makes the serializer write only the calendar part in yyyy-MM-dd form and
        /// drop any time of day. Reading the element back gives that date at midnight.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DataZaplaty {
            get {
                return this.dataZaplatyField;
            }
            set {
                this.dataZaplatyField = value;
            }
        }
        
        /// <summary>
        /// Three due terms are written as three consecutive TerminPlatnosci elements directly
        /// inside the parent. A null or zero-length array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TerminPlatnosci")]
        public FakturaFAPlatnoscTerminPlatnosci[] TerminPlatnosci {
            get {
                return this.terminPlatnosciField;
            }
            set {
                this.terminPlatnosciField = value;
            }
        }
        
        /// <summary>
        /// The string is passed through untouched, so any code or description it carries keeps its
        /// exact spelling and case.
        /// </summary>
        public string FormaPlatnosci {
            get {
                return this.formaPlatnosciField;
            }
            set {
                this.formaPlatnosciField = value;
            }
        }
        
        /// <summary>
        /// Each RachunekBankowy item becomes its own element named after this attribute, not after
        /// the item class.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("RachunekBankowy")]
        public FakturaFAPlatnoscRachunekBankowy[] RachunekBankowy {
            get {
                return this.rachunekBankowyField;
            }
            set {
                this.rachunekBankowyField = value;
            }
        }
        
        /// <summary>
        /// The element name "RachunekBankowyFaktora" comes from this attribute. Renaming the
        /// property alone would not change the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("RachunekBankowyFaktora")]
        public FakturaFAPlatnoscRachunekBankowyFaktora[] RachunekBankowyFaktora {
            get {
                return this.rachunekBankowyFaktoraField;
            }
            set {
                this.rachunekBankowyFaktoraField = value;
            }
        }
        
        /// <summary>
        /// The property returns the same object it was given, so changes made through it also
        /// change this instance.
        /// </summary>
        public FakturaFAPlatnoscSkonto Skonto {
            get {
                return this.skontoField;
            }
            set {
                this.skontoField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAPlatnoscTerminPlatnosci {
        
        /// <summary>
        /// Termin holds DateTime.MinValue until set, because the field is a value type.
        /// </summary>
        private System.DateTime terminField;
        
        /// <summary>
        /// TerminOpis is a plain text alternative to the date. This class does not enforce whether
        /// one, both or neither is filled.
        /// </summary>
        private string terminOpisField;
        
        /// <summary>
        /// Only the date part of Termin reaches the XML. A time of 14:30 set in code is lost after
        /// a write and read round trip.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Termin {
            get {
                return this.terminField;
            }
            set {
                this.terminField = value;
            }
        }
        
        public string TerminOpis {
            get {
                return this.terminOpisField;
            }
            set {
                this.terminOpisField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAPlatnoscRachunekBankowy {
        
        /// <summary>
        /// NrRB is a string, so leading zeros, spaces and letters survive serialization. A number
        /// type would strip leading zeros.
        /// </summary>
        private string nrRBField;
        
        /// <summary>
        /// The property name SWIFT maps directly to an element named "SWIFT", keeping the
        /// upper-case spelling.
        /// </summary>
        private string sWIFTField;
        
        /// <summary>
        /// This is text rather than a bool, so whatever literal the document carries is kept as is.
        /// </summary>
        private string rachunekWlasnyBankuField;
        
        /// <summary>
        /// NazwaBanku is free text with no length check here.
        /// </summary>
        private string nazwaBankuField;
        
        /// <summary>
        /// OpisRachunku is also optional free text. Null omits the element.
        /// </summary>
        private string opisRachunkuField;
        
        public string NrRB {
            get {
                return this.nrRBField;
            }
            set {
                this.nrRBField = value;
            }
        }
        
        public string SWIFT {
            get {
                return this.sWIFTField;
            }
            set {
                this.sWIFTField = value;
            }
        }
        
        public string RachunekWlasnyBanku {
            get {
                return this.rachunekWlasnyBankuField;
            }
            set {
                this.rachunekWlasnyBankuField = value;
            }
        }
        
        public string NazwaBanku {
            get {
                return this.nazwaBankuField;
            }
            set {
                this.nazwaBankuField = value;
            }
        }
        
        public string OpisRachunku {
            get {
                return this.opisRachunkuField;
            }
            set {
                this.opisRachunkuField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAPlatnoscRachunekBankowyFaktora {
        
        /// <summary>
        /// This class has the same five string members as FakturaFAPlatnoscRachunekBankowy, but it
        /// sits under RachunekBankowyFaktora elements and is a separate type.
        /// </summary>
        private string nrRBField;
        
        /// <summary>
        /// Like every member of this class, SWIFT is mapped by property name with no XmlElement
        /// attribute.
        /// </summary>
        private string sWIFTField;
        
        private string rachunekWlasnyBankuField;
        
        private string nazwaBankuField;
        
        private string opisRachunkuField;
        
        public string NrRB {
            get {
                return this.nrRBField;
            }
            set {
                this.nrRBField = value;
            }
        }
        
        public string SWIFT {
            get {
                return this.sWIFTField;
            }
            set {
                this.sWIFTField = value;
            }
        }
        
        public string RachunekWlasnyBanku {
            get {
                return this.rachunekWlasnyBankuField;
            }
            set {
                this.rachunekWlasnyBankuField = value;
            }
        }
        
        public string NazwaBanku {
            get {
                return this.nazwaBankuField;
            }
            set {
                this.nazwaBankuField = value;
            }
        }
        
        public string OpisRachunku {
            get {
                return this.opisRachunkuField;
            }
            set {
                this.opisRachunkuField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAPlatnoscSkonto {
        
        /// <summary>
        /// WarunkiSkonta is kept as descriptive text, not parsed into a rule.
        /// </summary>
        private string warunkiSkontaField;
        
        /// <summary>
        /// WysokoscSkonta is a string, so a percentage or an amount reads back exactly as written,
        /// with no numeric conversion.
        /// </summary>
        private string wysokoscSkontaField;
        
        public string WarunkiSkonta {
            get {
                return this.warunkiSkontaField;
            }
            set {
                this.warunkiSkontaField = value;
            }
        }
        
        public string WysokoscSkonta {
            get {
                return this.wysokoscSkontaField;
            }
            set {
                this.wysokoscSkontaField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAWarunkiTransakcji {
        
        /// <summary>
        /// The arrays in this class flatten into repeated sibling elements. The order of properties
        /// sets the order of element groups in the output: Umowy, Zamowienia, NrPartiiTowaru, and
        /// so on.
        /// </summary>
        private FakturaFAWarunkiTransakcjiUmowy[] umowyField;
        
        private FakturaFAWarunkiTransakcjiZamowienia[] zamowieniaField;
        
        /// <summary>
        /// Even a plain string array gets one element per entry: two values become two
        /// NrPartiiTowaru elements, each holding one text node.
        /// </summary>
        private string[] nrPartiiTowaruField;
        
        private string warunkiDostawyField;
        
        /// <summary>
        /// KursUmowny is a string, so the serializer never turns the rate into a floating-point
        /// value and never rounds its decimals.
        /// </summary>
        private string kursUmownyField;
        
        /// <summary>
        /// WalutaUmowna holds whatever code text the document carries. It is not checked against
        /// any list.
        /// </summary>
        private string walutaUmownaField;
        
        /// <summary>
        /// Transport entries are written in array order, each as its own Transport element.
        /// </summary>
        private FakturaFAWarunkiTransakcjiTransport[] transportField;
        
        /// <summary>
        /// PodmiotPosredniczacy is text, so any marker value is kept literally.
        /// </summary>
        private string podmiotPosredniczacyField;
        
        [System.Xml.Serialization.XmlElementAttribute("Umowy")]
        public FakturaFAWarunkiTransakcjiUmowy[] Umowy {
            get {
                return this.umowyField;
            }
            set {
                this.umowyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Zamowienia")]
        public FakturaFAWarunkiTransakcjiZamowienia[] Zamowienia {
            get {
                return this.zamowieniaField;
            }
            set {
                this.zamowieniaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NrPartiiTowaru")]
        public string[] NrPartiiTowaru {
            get {
                return this.nrPartiiTowaruField;
            }
            set {
                this.nrPartiiTowaruField = value;
            }
        }
        
        public string WarunkiDostawy {
            get {
                return this.warunkiDostawyField;
            }
            set {
                this.warunkiDostawyField = value;
            }
        }
        
        public string KursUmowny {
            get {
                return this.kursUmownyField;
            }
            set {
                this.kursUmownyField = value;
            }
        }
        
        public string WalutaUmowna {
            get {
                return this.walutaUmownaField;
            }
            set {
                this.walutaUmownaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Transport")]
        public FakturaFAWarunkiTransakcjiTransport[] Transport {
            get {
                return this.transportField;
            }
            set {
                this.transportField = value;
            }
        }
        
        public string PodmiotPosredniczacy {
            get {
                return this.podmiotPosredniczacyField;
            }
            set {
                this.podmiotPosredniczacyField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAWarunkiTransakcjiUmowy {
        
        /// <summary>
        /// DataUmowy defaults to DateTime.MinValue when the contract date is never assigned.
        /// </summary>
        private System.DateTime dataUmowyField;
        
        private string nrUmowyField;
        
        /// <summary>
        /// DataType="date" limits the XML to yyyy-MM-dd and discards the time component.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DataUmowy {
            get {
                return this.dataUmowyField;
            }
            set {
                this.dataUmowyField = value;
            }
        }
        
        public string NrUmowy {
            get {
                return this.nrUmowyField;
            }
            set {
                this.nrUmowyField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAWarunkiTransakcjiZamowienia {
        
        /// <summary>
        /// As with DataUmowy, this value-type date cannot be null.
        /// </summary>
        private System.DateTime dataZamowieniaField;
        
        private string nrZamowieniaField;
        
        /// <summary>
        /// Only the date part of DataZamowienia is serialized.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DataZamowienia {
            get {
                return this.dataZamowieniaField;
            }
            set {
                this.dataZamowieniaField = value;
            }
        }
        
        public string NrZamowienia {
            get {
                return this.nrZamowieniaField;
            }
            set {
                this.nrZamowieniaField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAWarunkiTransakcjiTransport {
        
        /// <summary>
        /// RodzajTransportu holds the raw code text. No mapping to an enum happens here.
        /// </summary>
        private string rodzajTransportuField;
        
        /// <summary>
        /// Przewoznik is a single nested object. A null value writes no carrier element.
        /// </summary>
        private FakturaFAWarunkiTransakcjiTransportPrzewoznik przewoznikField;
        
        private string nrZleceniaTransportuField;
        
        private string opisLadunkuField;
        
        private string jednostkaOpakowaniaField;
        
        /// <summary>
        /// These two DateTime fields have no DataType setting, so they serialize as full dateTime
        /// values with the time kept, unlike the date-only fields elsewhere in this file.
        /// </summary>
        private System.DateTime dataGodzRozpTransportuField;
        
        /// <summary>
        /// Both timestamps start as DateTime.MinValue until set.
        /// </summary>
        private System.DateTime dataGodzZakTransportuField;
        
        private FakturaFAWarunkiTransakcjiTransportWysylkaZ wysylkaZField;
        
        /// <summary>
        /// WysylkaZ and WysylkaDo are single objects, but WysylkaPrzez is an array, so any number
        /// of intermediate points can be written between them.
        /// </summary>
        private FakturaFAWarunkiTransakcjiTransportWysylkaPrzez[] wysylkaPrzezField;
        
        private FakturaFAWarunkiTransakcjiTransportWysylkaDo wysylkaDoField;
        
        public string RodzajTransportu {
            get {
                return this.rodzajTransportuField;
            }
            set {
                this.rodzajTransportuField = value;
            }
        }
        
        public FakturaFAWarunkiTransakcjiTransportPrzewoznik Przewoznik {
            get {
                return this.przewoznikField;
            }
            set {
                this.przewoznikField = value;
            }
        }
        
        public string NrZleceniaTransportu {
            get {
                return this.nrZleceniaTransportuField;
            }
            set {
                this.nrZleceniaTransportuField = value;
            }
        }
        
        public string OpisLadunku {
            get {
                return this.opisLadunkuField;
            }
            set {
                this.opisLadunkuField = value;
            }
        }
        
        public string JednostkaOpakowania {
            get {
                return this.jednostkaOpakowaniaField;
            }
            set {
                this.jednostkaOpakowaniaField = value;
            }
        }
        
        /// <summary>
        /// The serializer writes the time of day, and the DateTime Kind affects the suffix: Utc
        /// adds "Z", Local adds the offset, and Unspecified adds nothing.
        /// </summary>
        public System.DateTime DataGodzRozpTransportu {
            get {
                return this.dataGodzRozpTransportuField;
            }
            set {
                this.dataGodzRozpTransportuField = value;
            }
        }
        
        /// <summary>
        /// The same dateTime mapping and Kind rules apply here as for DataGodzRozpTransportu.
        /// </summary>
        public System.DateTime DataGodzZakTransportu {
            get {
                return this.dataGodzZakTransportuField;
            }
            set {
                this.dataGodzZakTransportuField = value;
            }
        }
        
        public FakturaFAWarunkiTransakcjiTransportWysylkaZ WysylkaZ {
            get {
                return this.wysylkaZField;
            }
            set {
                this.wysylkaZField = value;
            }
        }
        
        /// <summary>
        /// Each intermediate point becomes its own WysylkaPrzez element. A null array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WysylkaPrzez")]
        public FakturaFAWarunkiTransakcjiTransportWysylkaPrzez[] WysylkaPrzez {
            get {
                return this.wysylkaPrzezField;
            }
            set {
                this.wysylkaPrzezField = value;
            }
        }
        
        public FakturaFAWarunkiTransakcjiTransportWysylkaDo WysylkaDo {
            get {
                return this.wysylkaDoField;
            }
            set {
                this.wysylkaDoField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAWarunkiTransakcjiTransportPrzewoznik {
        
        /// <summary>
        /// This class nests two objects, identification data and address, each written as its own
        /// child element.
        /// </summary>
        private FakturaFAWarunkiTransakcjiTransportPrzewoznikDaneIdentyfikacyjne daneIdentyfikacyjneField;
        
        private FakturaFAWarunkiTransakcjiTransportPrzewoznikAdresPrzewoznika adresPrzewoznikaField;
        
        public FakturaFAWarunkiTransakcjiTransportPrzewoznikDaneIdentyfikacyjne DaneIdentyfikacyjne {
            get {
                return this.daneIdentyfikacyjneField;
            }
            set {
                this.daneIdentyfikacyjneField = value;
            }
        }
        
        /// <summary>
        /// AdresPrzewoznika uses its own address class, even though the same four members appear in
        /// the WysylkaZ, WysylkaPrzez and WysylkaDo classes.
        /// </summary>
        public FakturaFAWarunkiTransakcjiTransportPrzewoznikAdresPrzewoznika AdresPrzewoznika {
            get {
                return this.adresPrzewoznikaField;
            }
            set {
                this.adresPrzewoznikaField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAWarunkiTransakcjiTransportPrzewoznikDaneIdentyfikacyjne {
        
        /// <summary>
        /// NIP is kept as a string, so the format it arrives in, such as with or without
        /// separators, is preserved as is.
        /// </summary>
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

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAWarunkiTransakcjiTransportPrzewoznikAdresPrzewoznika {
        
        /// <summary>
        /// KodKraju is raw text and is not checked against any country list.
        /// </summary>
        private string kodKrajuField;
        
        /// <summary>
        /// AdresL1 and AdresL2 are two free-text lines, written in that order.
        /// </summary>
        private string adresL1Field;
        
        private string adresL2Field;
        
        /// <summary>
        /// GLN is a string, so leading zeros in the identifier are preserved.
        /// </summary>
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

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAWarunkiTransakcjiTransportWysylkaZ {
        
        /// <summary>
        /// This class has the same members as the carrier address class but is a separate type,
        /// because it belongs to the WysylkaZ element.
        /// </summary>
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

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAWarunkiTransakcjiTransportWysylkaPrzez {
        
        /// <summary>
        /// This type is used for each item of the WysylkaPrzez array, so one instance exists per
        /// intermediate point.
        /// </summary>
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

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAWarunkiTransakcjiTransportWysylkaDo {
        
        /// <summary>
        /// This class has the same four string members again, bound to the WysylkaDo element.
        /// </summary>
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

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAZamowienie {
        
        /// <summary>
        /// WartoscZamowienia is text, so no sum of the row values is computed or checked against
        /// it.
        /// </summary>
        private string wartoscZamowieniaField;
        
        /// <summary>
        /// Rows are written as repeated ZamowienieWiersz elements in array order, with no wrapper
        /// element.
        /// </summary>
        private FakturaFAZamowienieZamowienieWiersz[] zamowienieWierszField;
        
        public string WartoscZamowienia {
            get {
                return this.wartoscZamowieniaField;
            }
            set {
                this.wartoscZamowieniaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ZamowienieWiersz")]
        public FakturaFAZamowienieZamowienieWiersz[] ZamowienieWiersz {
            get {
                return this.zamowienieWierszField;
            }
            set {
                this.zamowienieWierszField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFAZamowienieZamowienieWiersz {
        
        /// <summary>
        /// All twenty members of this row class are strings, so every number, code and flag in a
        /// row is carried as literal text. The members are written in declaration order.
        /// </summary>
        private string nrWierszaZamField;
        
        /// <summary>
        /// A property name with an underscore, such as UU_IDZ, maps to an element with exactly that
        /// spelling.
        /// </summary>
        private string uU_IDZField;
        
        private string p_7ZField;
        
        private string indeksZField;
        
        private string gTINZField;
        
        private string pKWiUZField;
        
        private string cNZField;
        
        private string pKOBZField;
        
        private string p_8AZField;
        
        private string p_8BZField;
        
        private string p_9AZField;
        
        /// <summary>
        /// The net and VAT amounts are separate strings. Nothing in this class adds them or checks
        /// one against the other.
        /// </summary>
        private string p_11NettoZField;
        
        private string p_11VatZField;
        
        private string p_12ZField;
        
        /// <summary>
        /// Each P_12Z variant is a separate optional element. Any rule about filling only one of
        /// them is left to the code that sets them.
        /// </summary>
        private string p_12Z_XIIField;
        
        private string p_12Z_Zal_15Field;
        
        private string gTUZField;
        
        private string proceduraZField;
        
        private string kwotaAkcyzyZField;
        
        /// <summary>
        /// StanPrzedZ is text like every other member, so a marker value stays exactly as written.
        /// </summary>
        private string stanPrzedZField;
        
        public string NrWierszaZam {
            get {
                return this.nrWierszaZamField;
            }
            set {
                this.nrWierszaZamField = value;
            }
        }
        
        public string UU_IDZ {
            get {
                return this.uU_IDZField;
            }
            set {
                this.uU_IDZField = value;
            }
        }
        
        public string P_7Z {
            get {
                return this.p_7ZField;
            }
            set {
                this.p_7ZField = value;
            }
        }
        
        public string IndeksZ {
            get {
                return this.indeksZField;
            }
            set {
                this.indeksZField = value;
            }
        }
        
        public string GTINZ {
            get {
                return this.gTINZField;
            }
            set {
                this.gTINZField = value;
            }
        }
        
        public string PKWiUZ {
            get {
                return this.pKWiUZField;
            }
            set {
                this.pKWiUZField = value;
            }
        }
        
        public string CNZ {
            get {
                return this.cNZField;
            }
            set {
                this.cNZField = value;
            }
        }
        
        public string PKOBZ {
            get {
                return this.pKOBZField;
            }
            set {
                this.pKOBZField = value;
            }
        }
        
        public string P_8AZ {
            get {
                return this.p_8AZField;
            }
            set {
                this.p_8AZField = value;
            }
        }
        
        public string P_8BZ {
            get {
                return this.p_8BZField;
            }
            set {
                this.p_8BZField = value;
            }
        }
        
        public string P_9AZ {
            get {
                return this.p_9AZField;
            }
            set {
                this.p_9AZField = value;
            }
        }
        
        public string P_11NettoZ {
            get {
                return this.p_11NettoZField;
            }
            set {
                this.p_11NettoZField = value;
            }
        }
        
        public string P_11VatZ {
            get {
                return this.p_11VatZField;
            }
            set {
                this.p_11VatZField = value;
            }
        }
        
        public string P_12Z {
            get {
                return this.p_12ZField;
            }
            set {
                this.p_12ZField = value;
            }
        }
        
        public string P_12Z_XII {
            get {
                return this.p_12Z_XIIField;
            }
            set {
                this.p_12Z_XIIField = value;
            }
        }
        
        public string P_12Z_Zal_15 {
            get {
                return this.p_12Z_Zal_15Field;
            }
            set {
                this.p_12Z_Zal_15Field = value;
            }
        }
        
        public string GTUZ {
            get {
                return this.gTUZField;
            }
            set {
                this.gTUZField = value;
            }
        }
        
        public string ProceduraZ {
            get {
                return this.proceduraZField;
            }
            set {
                this.proceduraZField = value;
            }
        }
        
        public string KwotaAkcyzyZ {
            get {
                return this.kwotaAkcyzyZField;
            }
            set {
                this.kwotaAkcyzyZField = value;
            }
        }
        
        public string StanPrzedZ {
            get {
                return this.stanPrzedZField;
            }
            set {
                this.stanPrzedZField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaStopka {
        
        /// <summary>
        /// Informacje and Rejestry each flatten into repeated sibling elements under the Stopka
        /// parent.
        /// </summary>
        private FakturaStopkaInformacje[] informacjeField;
        
        private FakturaStopkaRejestry[] rejestryField;
        
        [System.Xml.Serialization.XmlElementAttribute("Informacje")]
        public FakturaStopkaInformacje[] Informacje {
            get {
                return this.informacjeField;
            }
            set {
                this.informacjeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Rejestry")]
        public FakturaStopkaRejestry[] Rejestry {
            get {
                return this.rejestryField;
            }
            set {
                this.rejestryField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaStopkaInformacje {
        
        /// <summary>
        /// StopkaFaktury is free text with no length limit enforced here.
        /// </summary>
        private string stopkaFakturyField;
        
        public string StopkaFaktury {
            get {
                return this.stopkaFakturyField;
            }
            set {
                this.stopkaFakturyField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2023/06/29/12648/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaStopkaRejestry {
        
        /// <summary>
        /// Each Rejestry item carries four optional strings. Null members are left out of the
        /// output.
        /// </summary>
        private string pelnaNazwaField;
        
        /// <summary>
        /// KRS, REGON and BDO are strings, so leading zeros in these numbers survive.
        /// </summary>
        private string kRSField;
        
        private string rEGONField;
        
        private string bDOField;
        
        public string PelnaNazwa {
            get {
                return this.pelnaNazwaField;
            }
            set {
                this.pelnaNazwaField = value;
            }
        }
        
        public string KRS {
            get {
                return this.kRSField;
            }
            set {
                this.kRSField = value;
            }
        }
        
        public string REGON {
            get {
                return this.rEGONField;
            }
            set {
                this.rEGONField = value;
            }
        }
        
        public string BDO {
            get {
                return this.bDOField;
            }
            set {
                this.bDOField = value;
            }
        }
    }
}
