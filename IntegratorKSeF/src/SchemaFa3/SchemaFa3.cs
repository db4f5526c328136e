using System;

namespace SchemaFa3 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFAFakturaZaliczkowa
    {
        
        private object[] itemsField;
        
        private ItemsChoiceType7[] itemsElementNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NrFaZaliczkowej", typeof(string), DataType="token")]
        [System.Xml.Serialization.XmlElementAttribute("NrKSeFFaZaliczkowej", typeof(string), DataType="token")]
        [System.Xml.Serialization.XmlElementAttribute("NrKSeFZN", typeof(sbyte))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType7[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFAPodmiot2K
    {
        
        private TPodmiot2 daneIdentyfikacyjneField;
        
        private TAdres adresField;
        
        private string iDNabywcyField;

        /// <remarks/>
        public TPodmiot2 DaneIdentyfikacyjne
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
        
        /// <remarks/>
        public TAdres Adres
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFAZaliczkaCzesciowa
    {
        
        private System.DateTime p_6ZField;
        
        private decimal p_15ZField;
        
        private decimal kursWalutyZWField;
        
        private bool kursWalutyZWFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime P_6Z
        {
            get
            {
                return this.p_6ZField;
            }
            set
            {
                this.p_6ZField = value;
            }
        }
        
        /// <remarks/>
        public decimal P_15Z
        {
            get
            {
                return this.p_15ZField;
            }
            set
            {
                this.p_15ZField = value;
            }
        }
        
        /// <remarks/>
        public decimal KursWalutyZW
        {
            get
            {
                return this.kursWalutyZWField;
            }
            set
            {
                this.kursWalutyZWField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KursWalutyZWSpecified
        {
            get
            {
                return this.kursWalutyZWFieldSpecified;
            }
            set
            {
                this.kursWalutyZWFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFAFaWiersz
    {
        
        private string nrWierszaFaField;
        
        private string uU_IDField;
        
        private System.DateTime p_6AField;
        
        private bool p_6AFieldSpecified;
        
        private string p_7Field;
        
        private string indeksField;
        
        private string gTINField;
        
        private string pKWiUField;
        
        private string cnField;
        
        private string pKOBField;
        
        private string p_8AField;
        
        private decimal p_8BField;
        
        private bool p_8BFieldSpecified;
        
        private decimal p_9AField;
        
        private bool p_9AFieldSpecified;
        
        private decimal p_9BField;
        
        private bool p_9BFieldSpecified;
        
        private decimal p_10Field;
        
        private bool p_10FieldSpecified;
        
        private decimal p_11Field;
        
        private bool p_11FieldSpecified;
        
        private decimal p_11AField;
        
        private bool p_11AFieldSpecified;
        
        private decimal p_11VatField;
        
        private bool p_11VatFieldSpecified;
        
        private TStawkaPodatku p_12Field;
        
        private bool p_12FieldSpecified;
        
        private decimal p_12_XIIField;
        
        private bool p_12_XIIFieldSpecified;
        
        private sbyte p_12_Zal_15Field;
        
        private bool p_12_Zal_15FieldSpecified;
        
        private decimal kwotaAkcyzyField;
        
        private bool kwotaAkcyzyFieldSpecified;

        /// <remarks/>
        public ImportJPK.DataModels.Dokumenty_JPK.Dekretacja Dekret;

        private TGTU gTUField;

        private bool gTUFieldSpecified;

        private TOznaczenieProcedury proceduraField;

        private bool proceduraFieldSpecified;

        private decimal kursWalutyField;

        private bool kursWalutyFieldSpecified;

        private sbyte stanPrzedField;

        private bool stanPrzedFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string NrWierszaFa
        {
            get
            {
                return this.nrWierszaFaField;
            }
            set
            {
                this.nrWierszaFaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string UU_ID
        {
            get
            {
                return this.uU_IDField;
            }
            set
            {
                this.uU_IDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime P_6A
        {
            get
            {
                return this.p_6AField;
            }
            set
            {
                this.p_6AField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_6ASpecified
        {
            get
            {
                return this.p_6AFieldSpecified;
            }
            set
            {
                this.p_6AFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string P_7
        {
            get
            {
                return this.p_7Field;
            }
            set
            {
                this.p_7Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string Indeks
        {
            get
            {
                return this.indeksField;
            }
            set
            {
                this.indeksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string GTIN
        {
            get
            {
                return this.gTINField;
            }
            set
            {
                this.gTINField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string PKWiU
        {
            get
            {
                return this.pKWiUField;
            }
            set
            {
                this.pKWiUField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string CN
        {
            get
            {
                return this.cnField;
            }
            set
            {
                this.cnField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string PKOB
        {
            get
            {
                return this.pKOBField;
            }
            set
            {
                this.pKOBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string P_8A
        {
            get
            {
                return this.p_8AField;
            }
            set
            {
                this.p_8AField = value;
            }
        }
        
        /// <remarks/>
        public decimal P_8B
        {
            get
            {
                return this.p_8BField;
            }
            set
            {
                this.p_8BField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_8BSpecified
        {
            get
            {
                return this.p_8BFieldSpecified;
            }
            set
            {
                this.p_8BFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal P_9A
        {
            get
            {
                return this.p_9AField;
            }
            set
            {
                this.p_9AField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_9ASpecified
        {
            get
            {
                return this.p_9AFieldSpecified;
            }
            set
            {
                this.p_9AFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal P_9B
        {
            get
            {
                return this.p_9BField;
            }
            set
            {
                this.p_9BField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_9BSpecified
        {
            get
            {
                return this.p_9BFieldSpecified;
            }
            set
            {
                this.p_9BFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal P_10
        {
            get
            {
                return this.p_10Field;
            }
            set
            {
                this.p_10Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_10Specified
        {
            get
            {
                return this.p_10FieldSpecified;
            }
            set
            {
                this.p_10FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal P_11
        {
            get
            {
                return this.p_11Field;
            }
            set
            {
                this.p_11Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_11Specified
        {
            get
            {
                return this.p_11FieldSpecified;
            }
            set
            {
                this.p_11FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal P_11A
        {
            get
            {
                return this.p_11AField;
            }
            set
            {
                this.p_11AField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_11ASpecified
        {
            get
            {
                return this.p_11AFieldSpecified;
            }
            set
            {
                this.p_11AFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal P_11Vat
        {
            get
            {
                return this.p_11VatField;
            }
            set
            {
                this.p_11VatField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_11VatSpecified
        {
            get
            {
                return this.p_11VatFieldSpecified;
            }
            set
            {
                this.p_11VatFieldSpecified = value;
            }
        }

        /// <remarks/>
        public TStawkaPodatku P_12
        {
            get
            {
                return this.p_12Field;
            }
            set
            {
                this.p_12Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_12Specified
        {
            get
            {
                return this.p_12FieldSpecified;
            }
            set
            {
                this.p_12FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal P_12_XII
        {
            get
            {
                return this.p_12_XIIField;
            }
            set
            {
                this.p_12_XIIField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_12_XIISpecified
        {
            get
            {
                return this.p_12_XIIFieldSpecified;
            }
            set
            {
                this.p_12_XIIFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public sbyte P_12_Zal_15
        {
            get
            {
                return this.p_12_Zal_15Field;
            }
            set
            {
                this.p_12_Zal_15Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_12_Zal_15Specified
        {
            get
            {
                return this.p_12_Zal_15FieldSpecified;
            }
            set
            {
                this.p_12_Zal_15FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal KwotaAkcyzy
        {
            get
            {
                return this.kwotaAkcyzyField;
            }
            set
            {
                this.kwotaAkcyzyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KwotaAkcyzySpecified
        {
            get
            {
                return this.kwotaAkcyzyFieldSpecified;
            }
            set
            {
                this.kwotaAkcyzyFieldSpecified = value;
            }
        }

        /// <remarks/>
        public TGTU GTU
        {
            get
            {
                return this.gTUField;
            }
            set
            {
                this.gTUField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GTUSpecified
        {
            get
            {
                return this.gTUFieldSpecified;
            }
            set
            {
                this.gTUFieldSpecified = value;
            }
        }

        /// <remarks/>
        public TOznaczenieProcedury Procedura
        {
            get
            {
                return this.proceduraField;
            }
            set
            {
                this.proceduraField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProceduraSpecified
        {
            get
            {
                return this.proceduraFieldSpecified;
            }
            set
            {
                this.proceduraFieldSpecified = value;
            }
        }

        /// <remarks/>
        public decimal KursWaluty
        {
            get
            {
                return this.kursWalutyField;
            }
            set
            {
                this.kursWalutyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KursWalutySpecified
        {
            get
            {
                return this.kursWalutyFieldSpecified;
            }
            set
            {
                this.kursWalutyFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public sbyte StanPrzed
        {
            get
            {
                return this.stanPrzedField;
            }
            set
            {
                this.stanPrzedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StanPrzedSpecified
        {
            get
            {
                return this.stanPrzedFieldSpecified;
            }
            set
            {
                this.stanPrzedFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFARozliczenie
    {
        
        private FakturaFARozliczenieObciazenia[] obciazeniaField;

        private decimal sumaObciazenField;

        private bool sumaObciazenFieldSpecified;

        private FakturaFARozliczenieOdliczenia[] odliczeniaField;

        private decimal sumaOdliczenField;

        private bool sumaOdliczenFieldSpecified;

        private decimal itemField;

        private ItemChoiceType itemElementNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Obciazenia")]
        public FakturaFARozliczenieObciazenia[] Obciazenia
        {
            get
            {
                return this.obciazeniaField;
            }
            set
            {
                this.obciazeniaField = value;
            }
        }
        
        /// <remarks/>
        public decimal SumaObciazen
        {
            get
            {
                return this.sumaObciazenField;
            }
            set
            {
                this.sumaObciazenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SumaObciazenSpecified
        {
            get
            {
                return this.sumaObciazenFieldSpecified;
            }
            set
            {
                this.sumaObciazenFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Odliczenia")]
        public FakturaFARozliczenieOdliczenia[] Odliczenia
        {
            get
            {
                return this.odliczeniaField;
            }
            set
            {
                this.odliczeniaField = value;
            }
        }
        
        /// <remarks/>
        public decimal SumaOdliczen
        {
            get
            {
                return this.sumaOdliczenField;
            }
            set
            {
                this.sumaOdliczenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SumaOdliczenSpecified
        {
            get
            {
                return this.sumaOdliczenFieldSpecified;
            }
            set
            {
                this.sumaOdliczenFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DoRozliczenia", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("DoZaplaty", typeof(decimal))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public decimal Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType ItemElementName
        {
            get
            {
                return this.itemElementNameField;
            }
            set
            {
                this.itemElementNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFARozliczenieObciazenia
    {
        
        private decimal kwotaField;
        
        private string powodField;

        /// <remarks/>
        public decimal Kwota
        {
            get
            {
                return this.kwotaField;
            }
            set
            {
                this.kwotaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string Powod
        {
            get
            {
                return this.powodField;
            }
            set
            {
                this.powodField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFARozliczenieOdliczenia
    {
        
        private decimal kwotaField;
        
        private string powodField;

        /// <remarks/>
        public decimal Kwota
        {
            get
            {
                return this.kwotaField;
            }
            set
            {
                this.kwotaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string Powod
        {
            get
            {
                return this.powodField;
            }
            set
            {
                this.powodField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFAPlatnosc
    {
        
        private object[] itemsField;
        
        private ItemsChoiceType8[] itemsElementNameField;
        
        private FakturaFAPlatnoscTerminPlatnosci[] terminPlatnosciField;
        
        private object[] items1Field;
        
        private TRachunekBankowy[] rachunekBankowyField;
        
        private TRachunekBankowy[] rachunekBankowyFaktoraField;
        
        private FakturaFAPlatnoscSkonto skontoField;
        
        private string linkDoPlatnosciField;
        
        private string iPKSeFField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DataZaplaty", typeof(System.DateTime), DataType="date")]
        [System.Xml.Serialization.XmlElementAttribute("Zaplacono", typeof(sbyte))]
        [System.Xml.Serialization.XmlElementAttribute("ZaplataCzesciowa", typeof(FakturaFAPlatnoscZaplataCzesciowa))]
        [System.Xml.Serialization.XmlElementAttribute("ZnacznikZaplatyCzesciowej", typeof(sbyte))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType8[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TerminPlatnosci")]
        public FakturaFAPlatnoscTerminPlatnosci[] TerminPlatnosci
        {
            get
            {
                return this.terminPlatnosciField;
            }
            set
            {
                this.terminPlatnosciField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FormaPlatnosci", typeof(TFormaPlatnosci))]
        [System.Xml.Serialization.XmlElementAttribute("OpisPlatnosci", typeof(string), DataType="token")]
        [System.Xml.Serialization.XmlElementAttribute("PlatnoscInna", typeof(sbyte))]
        public object[] Items1
        {
            get
            {
                return this.items1Field;
            }
            set
            {
                this.items1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RachunekBankowy")]
        public TRachunekBankowy[] RachunekBankowy
        {
            get
            {
                return this.rachunekBankowyField;
            }
            set
            {
                this.rachunekBankowyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RachunekBankowyFaktora")]
        public TRachunekBankowy[] RachunekBankowyFaktora
        {
            get
            {
                return this.rachunekBankowyFaktoraField;
            }
            set
            {
                this.rachunekBankowyFaktoraField = value;
            }
        }
        
        /// <remarks/>
        public FakturaFAPlatnoscSkonto Skonto
        {
            get
            {
                return this.skontoField;
            }
            set
            {
                this.skontoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string LinkDoPlatnosci
        {
            get
            {
                return this.linkDoPlatnosciField;
            }
            set
            {
                this.linkDoPlatnosciField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string IPKSeF
        {
            get
            {
                return this.iPKSeFField;
            }
            set
            {
                this.iPKSeFField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFAPlatnoscZaplataCzesciowa
    {
        
        private decimal kwotaZaplatyCzesciowejField;
        
        private System.DateTime dataZaplatyCzesciowejField;
        
        private object[] itemsField;

        /// <remarks/>
        public decimal KwotaZaplatyCzesciowej
        {
            get
            {
                return this.kwotaZaplatyCzesciowejField;
            }
            set
            {
                this.kwotaZaplatyCzesciowejField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DataZaplatyCzesciowej
        {
            get
            {
                return this.dataZaplatyCzesciowejField;
            }
            set
            {
                this.dataZaplatyCzesciowejField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FormaPlatnosci", typeof(TFormaPlatnosci))]
        [System.Xml.Serialization.XmlElementAttribute("OpisPlatnosci", typeof(string), DataType="token")]
        [System.Xml.Serialization.XmlElementAttribute("PlatnoscInna", typeof(sbyte))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFAPlatnoscTerminPlatnosci
    {
        
        private System.DateTime terminField;
        
        private bool terminFieldSpecified;
        
        private FakturaFAPlatnoscTerminPlatnosciTerminOpis terminOpisField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Termin
        {
            get
            {
                return this.terminField;
            }
            set
            {
                this.terminField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TerminSpecified
        {
            get
            {
                return this.terminFieldSpecified;
            }
            set
            {
                this.terminFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public FakturaFAPlatnoscTerminPlatnosciTerminOpis TerminOpis
        {
            get
            {
                return this.terminOpisField;
            }
            set
            {
                this.terminOpisField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFAPlatnoscTerminPlatnosciTerminOpis
    {
        
        private string iloscField;
        
        private string jednostkaField;
        
        private string zdarzeniePoczatkoweField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Ilosc
        {
            get
            {
                return this.iloscField;
            }
            set
            {
                this.iloscField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string Jednostka
        {
            get
            {
                return this.jednostkaField;
            }
            set
            {
                this.jednostkaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string ZdarzeniePoczatkowe
        {
            get
            {
                return this.zdarzeniePoczatkoweField;
            }
            set
            {
                this.zdarzeniePoczatkoweField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public partial class FakturaFAPlatnoscSkonto
    {
        
        private string warunkiSkontaField;
        
        private string wysokoscSkontaField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string WarunkiSkonta
        {
            get
            {
                return this.warunkiSkontaField;
            }
            set
            {
                this.warunkiSkontaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string WysokoscSkonta
        {
            get
            {
                return this.wysokoscSkontaField;
            }
            set
            {
                this.wysokoscSkontaField = value;
            }
        }
    }
}
