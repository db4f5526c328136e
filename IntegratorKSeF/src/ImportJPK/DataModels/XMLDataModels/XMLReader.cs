/*
 * Reads and writes the program's XML settings files under a per-user folder. These are a company
 * settings document per NIP, a shared certificate settings file, a companies list and one
 * contractor file per NIP. Instance members work on the company document loaded by the
 * constructor, and each write saves the whole document back to FilePath at once. Static members
 * load and save companies.xml or a contractor file on every call instead of keeping it. Stored
 * elements are found either by deep equality with the caller's object serialized through
 * ToXElement, which must match the stored element exactly, or by name and type attributes.
 * LoadContractorsDoc must run before the list overload of Remove, because that overload saves to
 * ContractorPath.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using IntegratorKSeF.DataModels.XMLDataModels;
using ImportJPK.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ImportJPK.DataModels.Others;
using Dokumenty = ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.KSeF;
using System.IO;

namespace ImportJPK.DataModels.XMLDataModels
{
    public class XMLReader
    {
        /// <summary>
        /// Set once by the constructor; every instance save writes Document back to this path.
        /// </summary>
        private string FilePath { get; set; }
        private XDocument Document { get; set; }

        /// <summary>
        /// One file shared by all companies, holding one "service" element per KSeF server, named
        /// "KSeF-{server}".
        /// </summary>
        private XDocument CertificateSettingsDocument { get; set; }
        public static string FolderPath { get; set; } = $@"{Constants.DefaultUserFolder}\Intuiti\ImportJPK";
        /// <summary>
        /// PreviewPath, CertificateFolder and certSettingsPath are computed once from FolderPath's
        /// initial value, so assigning FolderPath later does not move them.
        /// </summary>
        public static string PreviewPath = System.IO.Path.Combine(FolderPath, "Preview");

        /// <summary>
        /// Stays null until LoadContractorsDoc has run.
        /// </summary>
        public static string ContractorPath { get; set; }

        public static string CertificateFolder { get; set; } = Path.Combine(FolderPath, "Certificate");

        public static string certSettingsPath = Path.Combine(CertificateFolder, "Settings.xml");
        /// <summary>
        /// XDocument.Load throws if CompanySettings-{nip}.xml is missing, so the company file must
        /// already exist. The certificate file is created blank when absent, and reloading it
        /// expects the helper to have written it at certSettingsPath.
        /// </summary>
        public XMLReader(string nip)
        {
            FilePath = Path.Combine(FolderPath, $"CompanySettings-{nip}.xml");
            Document = XDocument.Load(FilePath);
            if (File.Exists(certSettingsPath)) CertificateSettingsDocument = XDocument.Load(certSettingsPath);
            else
            {
                XMLFilesHandler.CreateBlankCertSett();
                CertificateSettingsDocument = XDocument.Load(certSettingsPath);
            }
        }

        public static XDocument LoadContractorsDoc(string nip)
        {
            string contPath = Path.Combine(FolderPath, $"Contractors-{nip}.xml");
            // The path is recorded even when the file does not exist, so a later Remove of
            // contractors saves here.
            ContractorPath = contPath;
            if (File.Exists(contPath))
                return XDocument.Load(contPath);
            else
                return null;
        }

        /// <summary>
        /// Starts a contractor file holding only this contractor; XDocument.Save replaces any file
        /// already at that path.
        /// </summary>
        public static XDocument CreateContractorsXml(string nip, Kontrahent kont)
        {
            XDocument document = new XDocument(new XElement("contractors", kont.ToXElement()));
            document.Save(Path.Combine(FolderPath, $"Contractors-{nip}.xml"));
            return document;
        }

        /// <summary>
        /// When parentName is null the node goes directly under the settings block; otherwise the
        /// named child must exist, or Element returns null and the Add call throws.
        /// </summary>
        public void Add(XElement node, string parentName)
        {
            XElement setts = GetSettings();
            if (parentName == null)
            {
                setts.Add(node);
            }
            else
            {
                setts.Element(parentName).Add(node);
            }
            Document.Save(FilePath);
        }

        /// <summary>
        /// companies.xml must already exist, and its root must contain a "companies" element.
        /// </summary>
        public static void Add(Company company)
        {
            string compPath = Path.Combine(FolderPath, "companies.xml");
            XDocument document = XDocument.Load(compPath);
            document.Root.Element("companies").Add(company.ToXElement());
            document.Save(compPath);
        }

        /// <summary>
        /// Updates the matching contractor's pozycja when Edit finds it; otherwise the contractor
        /// is appended. Either way the file is saved by NIP, not to ContractorPath.
        /// </summary>
        public static void Add(XDocument document, Kontrahent kontrahent, string nip)
        {
            if (!Edit(document, kontrahent))
                document.Root.Add(kontrahent.ToXElement());
            document.Save(Path.Combine(FolderPath, $"Contractors-{nip}.xml"));
        }
        /// <summary>
        /// Dispatches on the runtime type; a subtype other than FASchema or MAGSchema is ignored
        /// without error.
        /// </summary>
        public void Add(PrioAccSchema schema)
        {
            if (schema is FASchema)
            {
                Add(schema as FASchema);
            }
            else if (schema is MAGSchema)
            {
                Add(schema as MAGSchema);
            }
        }
        /// <summary>
        /// FA, MAG and VAT schemas share the "formulas" parent; readers tell them apart by the
        /// element names formulaFA, formulaMAG and formulaVAT.
        /// </summary>
        public void Add(FASchema schema)
        {
            Add(schema.ToXElement(), "formulas");
        }

        /// <summary>
        /// Both API providers are stored under "apiSettings"; the readers later pick them out by
        /// the name attribute "fakturownia.pl" or "akceptujfaktury.pl".
        /// </summary>
        public void Add(FakturowniaApiSettings settings)
        {
            Add(settings.ToXElement(), "apiSettings");
        }
        public void Add(IntegratorKSeF.DataModels.XMLDataModels.AkceptujfakturySettings settings)
        {
            Add(settings.ToXElement(), "apiSettings");
        }

        public void Add(MAGSchema schema)
        {
            Add(schema.ToXElement(), "formulas");
        }

        public void Add(VATSchema schema)
        {
            Add(schema.ToXElement(), "formulas");
        }

        public void Add(DocTypeSchema schema)
        {
            Add(schema.ToXElement(), "docSchemas");
        }

        /// <summary>
        /// Finds the first child deep-equal to origin and replaces only its attributes with node's,
        /// so the stored element's child nodes stay as they were. If nothing matches,
        /// FirstOrDefault yields null and the call throws.
        /// </summary>
        private void Edit(XElement node, XElement origin, string parentName)
        {
            XElement setts = GetSettings();
            setts.Element(parentName).Elements().FirstOrDefault(e => XNode.DeepEquals(e, origin)).ReplaceAttributes(node.Attributes());
            Document.Save(FilePath);
        }

        /// <summary>
        /// Same attribute-only replacement one level deeper; used for the per-server elements under
        /// apiSettings/KsefSettings.
        /// </summary>
        private void Edit(XElement node, XElement origin, string preparentName, string parentName)
        {
            XElement setts = GetSettings();
            setts.Element(preparentName).Element(parentName).Elements().FirstOrDefault(e => XNode.DeepEquals(e, origin)).ReplaceAttributes(node.Attributes());
            Document.Save(FilePath);
        }

        /// <summary>
        /// Replaces the whole company element, children included. The origin must serialize exactly
        /// as the stored element for the lookup to succeed.
        /// </summary>
        public static void Edit(Company newCompany, Company origin)
        {
            string compPath = Path.Combine(FolderPath, "companies.xml");
            XDocument document = XDocument.Load(compPath);
            XElement cmp = document.Root.Element("companies").Elements().FirstOrDefault(e => XNode.DeepEquals(e, origin.ToXElement()));
            cmp.ReplaceWith(newCompany.ToXElement());
            document.Save(compPath);
        }

        public void Edit(PrioAccSchema origin, PrioAccSchema newSchema)
        {
            // The default flag is copied from origin, so an edit cannot change which schema is the
            // default. This mutates newSchema even when the types differ and nothing is saved.
            newSchema.IsDefault = origin.IsDefault;
            if (origin is FASchema && newSchema is FASchema)
            {
                Edit(origin as FASchema, newSchema as FASchema);
            }
            else if (origin is MAGSchema && newSchema is MAGSchema)
            {
                Edit(origin as MAGSchema, newSchema as MAGSchema);
            }
        }

        /// <summary>
        /// Picks the service whose name is "KSeF-" plus the enum name; for example, Demo selects
        /// "KSeF-Demo". First throws if that service is missing, and any value outside the three
        /// cases falls back to the Test entry.
        /// </summary>
        public CertificateSettings GetCertificateSettings(SerwerKsefType serverType)
        {
            IEnumerable<XElement> services = CertificateSettingsDocument.Root.Elements();
            switch (serverType)
            {
                case SerwerKsefType.Test:
                    return CertificateSettings.FromXElement(services.First(e => e.Attribute("name").Value == $"KSeF-{SerwerKsefType.Test}"));
                case SerwerKsefType.Demo:
                    return CertificateSettings.FromXElement(services.First(e => e.Attribute("name").Value == $"KSeF-{SerwerKsefType.Demo}"));

                case SerwerKsefType.Produkcja:
                    return CertificateSettings.FromXElement(services.First(e => e.Attribute("name").Value == $"KSeF-{SerwerKsefType.Produkcja}"));
                default: return CertificateSettings.FromXElement(services.First(e => e.Attribute("name").Value == $"KSeF-{SerwerKsefType.Test}"));
            }
        }

        /// <summary>
        /// Unlike the attribute-only private Edit, this replaces the whole service element,
        /// children included, and saves Settings.xml rather than the company file.
        /// </summary>
        public void Edit(CertificateSettings newCertificateSettings,SerwerKsefType serverType)
        {
            XElement root = CertificateSettingsDocument.Root;

            var old = root.Elements("service")
                .FirstOrDefault(s => s.Attribute("name")?.Value == "KSeF-"+serverType);

            old.ReplaceWith(newCertificateSettings.ToXElement(serverType));
            CertificateSettingsDocument.Save(certSettingsPath);
        }

        /// <summary>
        /// The whole formula element is replaced, so child nodes change along with attributes;
        /// Edit(PrioAccSchema, PrioAccSchema) routes here.
        /// </summary>
        public void Edit(FASchema origin, FASchema newSchema)
        {
            XElement setts = GetSettings();
            XElement formula = setts.Element("formulas").Elements().FirstOrDefault(e => XNode.DeepEquals(e, origin.ToXElement()));
            formula.ReplaceWith(newSchema.ToXElement());
            Document.Save(FilePath);
        }

        public void Edit(MAGSchema origin, MAGSchema newSchema)
        {
            XElement setts = GetSettings();
            XElement formula = setts.Element("formulas").Elements().FirstOrDefault(e => XNode.DeepEquals(e, origin.ToXElement()));
            formula.ReplaceWith(newSchema.ToXElement());
            Document.Save(FilePath);;
        }

        public void Edit(VATSchema origin, VATSchema newSchema)
        {
            XElement setts = GetSettings();
            XElement formula = setts.Element("formulas").Elements().FirstOrDefault(e => XNode.DeepEquals(e, origin.ToXElement()));
            formula.ReplaceWith(newSchema.ToXElement());
            Document.Save(FilePath);
        }

        public void Edit(DocTypeSchema origin, DocTypeSchema newSchema)
        {
            Edit(newSchema.ToXElement(), origin.ToXElement(), "docSchemas");
        }

        /// <summary>
        /// Selected and Config are stored as the enums' integer values, which GetSerwerKsefFromFile
        /// and GetKsefAuthTypeFromFile parse back. These two attribute changes stay in memory until
        /// the inner Edit saves the document.
        /// </summary>
        public void Edit(KSeFApiSettings settings, SerwerKsefType serverType, KSeFAuthorizationType kSeFAuthorizationType)
        {
            var ksefSettings = GetElement("apiSettings").Element("KsefSettings");
            ksefSettings.SetAttributeValue("Selected", (int)serverType);
            ksefSettings.SetAttributeValue("Config", (int)kSeFAuthorizationType);
            // Reads the name attribute without a null check, so every child of KsefSettings must
            // carry one.
            XElement origin = ksefSettings.Elements().FirstOrDefault(e => e.Attribute("name").Value == $"KSeF-{serverType}");
            Edit(settings.ToXElement(serverType), origin, "apiSettings", "KsefSettings");

        }

        public void Edit(ExportSettings newExport)
        {
            // The "f" format gives the enum member's name, which must equal the stored type
            // attribute. Every child of exportSettings must have a type attribute, since one is
            // read on every "export" element.
            XElement origin = GetChildren("exportSettings").FirstOrDefault(e => e.Name == "export" && e.Attribute("type").Value == newExport.Type.ToString("f"));

            Edit(newExport.ToXElement(), origin, "exportSettings");
        }

        public void Edit(ApiExportSettings newExport)
        {
            XElement origin = GetChildren("ksefExportSettings").FirstOrDefault(e => e.Name == "export" && e.Attribute("type").Value == newExport.Type.ToString("f"));

            Edit(newExport.ToXElement(), origin, "ksefExportSettings");
        }

        public void Edit(GeneralExportSettings newExport)
        {
            // The single "general" element shares the exportSettings parent with the per-type
            // "export" elements.
            XElement origin = GetChildren("exportSettings").FirstOrDefault(e => e.Name == "general");

            Edit(newExport.ToXElement(), origin, "exportSettings");
        }

        public void Edit(RateSettings newRate)
        {
            // Matches the first "rate" element; GetRateSettings reads the first child of any name.
            XElement origin = GetChildren("rateSettings").FirstOrDefault(e => e.Name == "rate");
            Edit(newRate.ToXElement(), origin, "rateSettings");
        }

        public void Edit(FakturowniaApiSettings settings)
        {
            XElement origin = GetChildren("apiSettings").FirstOrDefault(e => e.Attribute("name")?.Value == "fakturownia.pl");
            Edit(settings.ToXElement(), origin, "apiSettings");
        }
        public void Edit(IntegratorKSeF.DataModels.XMLDataModels.AkceptujfakturySettings settings)
        {
            XElement origin = GetChildren("apiSettings").FirstOrDefault(e => e.Attribute("name")?.Value == "akceptujfaktury.pl");
            Edit(settings.ToXElement(), origin, "apiSettings");
        }

        /// <summary>
        /// A contractor is identified by nip, kod and miejscowosc together, and only its pozycja is
        /// rewritten. Nothing is saved here, so the caller must save the document, as Add does.
        /// </summary>
        public static bool Edit(XDocument doc, Kontrahent kontrahent)
        {
            // The nip attribute is read on every element, so every contractor element must have
            // one; kod and miejscowosc are read only once nip matches.
            XElement contractor = doc.Root.Elements().FirstOrDefault(e => e.Attribute("nip").Value == kontrahent.NIP && e.Attribute("kod").Value == kontrahent.SymfoniaKod
            && e.Attribute("miejscowosc").Value == kontrahent.Miejscowosc);
            if (contractor == null)
                return false;
            else
                contractor.Attribute("pozycja").Value = kontrahent.Pozycja.ToString();
            return true;
        }

        public void Edit(KontrahentBezNipSettings settings)
        {
            XElement origin = GetElement("kontrahentBezNipSettings");
            // When the element is absent nothing is replaced, but the document is still saved;
            // GetKontrahentBezNipSettings is what creates the element.
            if (origin != null)
            {
                origin.ReplaceAttributes(settings.ToXElement().Attributes());
                // All child nodes are replaced by the single contractor element.
                origin.ReplaceNodes(settings.Kontrahent.ToXElement());
            }
            
            Document.Save(FilePath);
        }

        public void Edit(FieldDef field)
        {
            // A field is identified by five attributes together; any stored field lacking one of
            // them makes the lookup throw. Only the value attribute is changed.
            XElement node = GetChildren("fieldSettings").FirstOrDefault(e => e.Attribute("name").Value == field.Name && e.Attribute("jpk").Value == field.JPKType.ToString("f")
            && e.Attribute("set").Value == field.Set.ToString("f") && e.Attribute("op").Value == field.Operation.ToString("f") && e.Attribute("mg").Value == field.MAG.ToString("f"));
            node.Attribute("value").Value = field.Value;
            Document.Save(FilePath);
        }

        /// <summary>
        /// Each field goes through Edit(FieldDef), so the file is saved once per field.
        /// </summary>
        public void Edit(List<FieldDef> fields)
        {
            foreach (FieldDef field in fields)
            {
                Edit(field);
            }
        }
        private void Remove(XElement node, string parentName)
        {
            // The node must deep-equal the stored element.
            XElement setts = GetSettings();
            // Only the first deep-equal element is removed; identical duplicates stay.
            setts.Element(parentName).Elements().FirstOrDefault(e => XNode.DeepEquals(e, node)).Remove();
            Document.Save(FilePath);
        }

        public static void Remove(Company company)
        {
            string compPath = Path.Combine(FolderPath, "companies.xml");
            XDocument document = XDocument.Load(compPath);
            document.Root.Element("companies").Elements().FirstOrDefault(e => XNode.DeepEquals(e, company.ToXElement())).Remove();
            document.Save(compPath);
        }

        /// <summary>
        /// Each contractor must serialize exactly as a stored element. The file is saved to
        /// ContractorPath, so LoadContractorsDoc must have run for the same NIP.
        /// </summary>
        public static void Remove(List<Kontrahent> kont, XDocument doc)
        {
            foreach (Kontrahent kon in kont)
            {
                doc.Root.Elements().FirstOrDefault(e => XNode.DeepEquals(e, kon.ToXElement())).Remove();
            }
            doc.Save(ContractorPath);
        }
        public void Remove(FASchema schema)
        {
            Remove(schema.ToXElement(), "formulas");
        }

        public void Remove(MAGSchema schema)
        {
            Remove(schema.ToXElement(), "formulas");
        }

        public void Remove(DocTypeSchema schema)
        {
            Remove(schema.ToXElement(), "docSchemas");
        }

        /// <summary>
        /// The first "settings" element whose version is Oldversion, "2022.1" or "2022.2"; every
        /// read and write goes through it. Other settings blocks are never touched.
        /// </summary>
        private XElement GetSettings()
        {
            // When no block matches, null is returned and the callers that dereference it throw.
            return Document.Root.Elements().FirstOrDefault(e => e.Name == "settings" && (e.Attribute("version")?.Value == Constants.Oldversion || e.Attribute("version")?.Value == "2022.1" || e.Attribute("version")?.Value == "2022.2"));
        }

        /// <summary>
        /// Throws when the settings block or the named child is missing.
        /// </summary>
        private IEnumerable<XElement> GetChildren(string parentName)
        {
            XElement setts = GetSettings();
            return setts.Element(parentName).Elements();
        }

        /// <summary>
        /// Returns null when the child is missing; GetSerwerKsefFromFile, GetKsefAuthTypeFromFile
        /// and GetKontrahentBezNipSettings rely on this.
        /// </summary>
        private XElement GetElement(string parentName)
        {
            XElement setts = GetSettings();
            return setts.Element(parentName);
        }

        /// <summary>
        /// Companies are returned in document order.
        /// </summary>
        public static List<Company> GetCompanies(string path)
        {
            var companies = new List<Company>();
            XDocument xDoc = XDocument.Load(path);
            foreach (XElement cmp in xDoc.Root.Element("companies").Elements())
            {
                companies.Add(Company.FromXElement(cmp));
            }
            return companies;
        }

        public static List<Company> GetCompanies()
        {
            return GetCompanies(Path.Combine(FolderPath, "companies.xml"));
        }

        public List<FASchema> GetFASchemas()
        {
            var schemas = new List<FASchema>();
            foreach (XElement node in GetChildren("formulas").Where(n => n.Name == "formulaFA"))
            {
                schemas.Add(FASchema.FromXElement(node));
            }
            return schemas;
        }

        public List<MAGSchema> GetMAGSchemas()
        {
            var schemas = new List<MAGSchema>();
            foreach (XElement node in GetChildren("formulas").Where(n => n.Name == "formulaMAG"))
            {
                schemas.Add(MAGSchema.FromXElement(node));
            }
            return schemas;
        }

        /// <summary>
        /// A missing file gives an empty list, unlike LoadContractorsDoc, which returns null.
        /// ContractorPath is not set here.
        /// </summary>
        public static List<Kontrahent> GetContractors(string nip)
        {
            if (File.Exists(Path.Combine(FolderPath, $"Contractors-{nip}.xml")))
            {
                XDocument doc = XDocument.Load(Path.Combine(FolderPath, $"Contractors-{nip}.xml"));
                var contractors = new List<Kontrahent>();

                foreach (XElement node in doc.Root.Elements())
                {
                    contractors.Add(Kontrahent.FromXElement(node));
                }
                return contractors;
            }
            else return new List<Kontrahent>();
        }

        public VATSchema GetVATSchema(Operation op)
        {
            // Takes the first formulaVAT whose operation attribute equals the enum name; every
            // formulaVAT element must carry that attribute.
            XElement node = GetChildren("formulas").Where(n => n.Name == "formulaVAT" && n.Attribute("operation").Value == op.ToString("f")).FirstOrDefault();
            return VATSchema.FromXElement(node);
        }

        public FASchema GetFASchema(string name, Operation op)
        {
            // Parses every FA schema and then filters, returning null when none has both this name
            // and this operation.
            return GetFASchemas().FirstOrDefault(s => s.Name == name && s.Operation == op);
        }
        public MAGSchema GetMAGSchema(string name)
        {
            return GetMAGSchemas().FirstOrDefault(s => s.Name == name);
        }

        /// <summary>
        /// Every docSchemas child is parsed, and only those whose Operation equals the argument are
        /// kept; the argument defaults to Sell.
        /// </summary>
        public List<DocTypeSchema> GetDocTypeSchemas(Operation operation = Operation.Sell)
        {
            var schemas = new List<DocTypeSchema>();
            foreach (XElement node in GetChildren("docSchemas"))
            {
                var schema = DocTypeSchema.FromXElement(node);
                if (schema.Operation == operation)
                    schemas.Add(schema);
            }
            return schemas;
        }

        public RateSettings GetRateSettings()
        {
            return RateSettings.FromXElement(GetChildren("rateSettings").First());
        }

        public GeneralExportSettings GetGeneralExportSettings()
        {
            return GeneralExportSettings.FromXElement(GetChildren("exportSettings").First(e => e.Name == "general"));
        }

        public IntegratorKSeF.DataModels.XMLDataModels.AkceptujfakturySettings GetAkceptujfakturySettings()
        {
            return IntegratorKSeF.DataModels.XMLDataModels.AkceptujfakturySettings.FromXElement(GetChildren("apiSettings").First(e => e.Attribute("name")?.Value == "akceptujfaktury.pl"));
        }

        public FakturowniaApiSettings GetFakturowniaApiSettings()
        {
            return FakturowniaApiSettings.FromXElement(GetChildren("apiSettings").First(e => e.Attribute("name")?.Value == "fakturownia.pl"));
        }

        /// <summary>
        /// A missing apiSettings, KsefSettings or Selected falls back to
        /// Constants.DefaultKSefServerSelection. For example, Selected="2" gives (SerwerKsefType)2.
        /// The cast does not check the range, and an unnamed value is handled by
        /// GetKSeFApiSettings's default branch as Test.
        /// </summary>
        public SerwerKsefType GetSerwerKsefFromFile()
        {
            var apiSettings = GetElement("apiSettings");
            var ksefSettings = apiSettings?.Element("KsefSettings");
            var serverKsefString = ksefSettings?.Attribute("Selected")?.Value;
            return (SerwerKsefType)int.Parse(serverKsefString ?? Constants.DefaultKSefServerSelection.ToString());
        }

        public KSeFAuthorizationType GetKsefAuthTypeFromFile()
        {
            var apiSettings = GetElement("apiSettings");
            var ksefSettings = apiSettings?.Element("KsefSettings");
            // Falls back to Constants.DefaultKSeFConfigSelection in the same way; a non-numeric
            // stored value makes int.Parse throw.
            var authType = ksefSettings?.Attribute("Config")?.Value ?? Constants.DefaultKSeFConfigSelection.ToString();
            return (KSeFAuthorizationType)int.Parse(authType);
        }

        public KSeFApiSettings GetKSeFApiSettings(SerwerKsefType ksefType)
        {
            // Unlike the two readers above, this throws when apiSettings or KsefSettings is
            // missing.
            IEnumerable<XElement> services = GetElement("apiSettings").Element("KsefSettings").Elements();
            switch (ksefType)
            {
                case SerwerKsefType.Test:
                    return KSeFApiSettings.FromXElement(services.First(e => e.Attribute("name").Value == $"KSeF-{SerwerKsefType.Test}"));
                case SerwerKsefType.Demo:
                    return KSeFApiSettings.FromXElement(services.First(e => e.Attribute("name").Value == $"KSeF-{SerwerKsefType.Demo}"));

                case SerwerKsefType.Produkcja:
                    return KSeFApiSettings.FromXElement(services.First(e => e.Attribute("name").Value == $"KSeF-{SerwerKsefType.Produkcja}"));
                default: return KSeFApiSettings.FromXElement(services.First(e => e.Attribute("name").Value == $"KSeF-{SerwerKsefType.Test}"));
            }
        }

        /// <summary>
        /// Creates a default element on first read and saves it at once, so later calls and
        /// Edit(KontrahentBezNipSettings) find it.
        /// </summary>
        public KontrahentBezNipSettings GetKontrahentBezNipSettings()
        {
            XElement node = GetElement("kontrahentBezNipSettings");
            if (node == null)
            {
                XElement setts = GetSettings();
                KontrahentBezNipSettings settings = new KontrahentBezNipSettings();
                node = settings.ToXElement();
                setts.Add(node);
                Document.Save(FilePath);
            }
            return KontrahentBezNipSettings.FromXElement(node);
        }

        public ExportSettings GetExportSettings(FType type)
        {
            return ExportSettings.FromXElement(GetChildren("exportSettings").First(e => e.Name == "export" && e.Attribute("type").Value == type.ToString("f")));
        }

        public List<ApiExportSettings> GetExportSettings()
        {
            // Passes every child of ksefExportSettings, whatever its name; the element must exist.
            return ApiExportSettings.FromXelements(GetElement("ksefExportSettings").Elements());
        }

        /// <summary>
        /// Returns one entry per MAG value except MM, in the order Enum.GetValues returns. First
        /// throws if any of those types has no "export" element.
        /// </summary>
        public List<ExportSettings> GetMagExportSettings()
        {
            var settings = new List<ExportSettings>();
            foreach(Dokumenty.MAG itm in Enum.GetValues(typeof(Dokumenty.MAG)))
            {
                if (itm == Dokumenty.MAG.MM) continue;
                settings.Add(ExportSettings.FromXElement(GetChildren("exportSettings").Where(e => e.Name == "export" && e.Attribute("type").Value == itm.ToString("f"))
                .First()));
            }
            return settings;
        }

        public FieldSettings GetFieldSettings()
        {
            XElement setts = GetSettings();
            return FieldSettings.FromXElement(setts.Element("fieldSettings"));
        }

        public static void CreateCopiesOfCompanySettings()
        {
            // Returns quietly when the settings folder does not exist yet.
            if (!Directory.Exists(FolderPath)) return;

            // The pattern also matches files whose names merely contain "CompanySettings", not
            // just the "CompanySettings-{nip}.xml" form; earlier copies are skipped.
            string[] files = Directory.GetFiles(FolderPath, "*CompanySettings*.xml");
            foreach (var file in files)
            {
                string dir = Path.GetDirectoryName(file);
                string fileNameWithoutExt = Path.GetFileNameWithoutExtension(file);
                string ext = Path.GetExtension(file);
                // Skips existing backups so a second run does not produce "-copy-copy" files.
                if (fileNameWithoutExt.EndsWith("-copy")) continue;

                // Nowa ścieżka pliku kopii
                string copyPath = Path.Combine(dir, fileNameWithoutExt + "-copy" + ext);

                // Tworzenie kopii (nadpisanie jeśli istnieje)
                File.Copy(file, copyPath, overwrite: true);
            }
        }
    }
}
