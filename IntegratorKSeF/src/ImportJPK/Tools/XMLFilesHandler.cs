using ImportJPK.DataModels;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using IntegratorKSeF.DataModels.XMLDataModels;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ImportJPK.Tools
{
    /// <summary>
    /// Tworzy pliki ustawień w folderze użytkownika (XMLReader.FolderPath) i uzupełnia starsze.
    /// </summary>
    public static class XMLFilesHandler
    {
        /// <summary>
        /// Zapisuje pusty plik ustawień certyfikatów (po jednym wpisie dla Test, Produkcja, Demo).
        /// </summary>
        public static void CreateBlankCertSett()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(XMLReader.certSettingsPath));
            new XDocument(new CertAllSettings().ToXElement()).Save(XMLReader.certSettingsPath);
        }

        /// <summary>
        /// Tworzy pusty companies.xml, jeśli go jeszcze nie ma.
        /// </summary>
        public static void CreateCompaniesFile()
        {
            string path = Path.Combine(XMLReader.FolderPath, "companies.xml");
            if (File.Exists(path)) return;
            Directory.CreateDirectory(XMLReader.FolderPath);
            new XDocument(new XElement("root", new XElement("companies"))).Save(path);
        }

        /// <summary>
        /// Nowa firma dostaje plik ustawień z wartościami domyślnymi. W istniejącym pliku brakujące
        /// sekcje i wpisy apiSettings są dopisywane z wartości domyślnych; wtedy, albo gdy w pliku nie
        /// ma bloku ustawień w obsługiwanej wersji, zwraca false.
        /// </summary>
        public static bool CompatibilityCheck(string nip)
        {
            string path = Path.Combine(XMLReader.FolderPath, $"CompanySettings-{nip}.xml");
            XElement defaults = GetDefaultSettings();
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(XMLReader.FolderPath);
                new XDocument(new XElement("root", defaults)).Save(path);
                return true;
            }

            XDocument document = XDocument.Load(path);
            XElement setts = document.Root.Elements("settings").FirstOrDefault(e => e.Attribute("version")?.Value == Constants.Oldversion
                || e.Attribute("version")?.Value == "2022.1" || e.Attribute("version")?.Value == "2022.2");
            if (setts == null) return false;

            bool actual = true;
            foreach (XElement section in defaults.Elements())
            {
                if (setts.Element(section.Name) == null)
                {
                    setts.Add(section);
                    actual = false;
                }
            }
            XElement api = setts.Element("apiSettings");
            foreach (XElement service in defaults.Element("apiSettings").Elements("service"))
            {
                if (!api.Elements().Any(e => e.Attribute("name")?.Value == service.Attribute("name").Value))
                {
                    api.Add(service);
                    actual = false;
                }
            }
            XElement ksef = api.Element("KsefSettings");
            if (ksef == null || !KSeFAllSett.HasProperSection(ksef))
            {
                ksef?.Remove();
                api.Add(new KSeFAllSett().ToXElement());
                actual = false;
            }

            if (!actual) document.Save(path);
            return actual;
        }

        /// <summary>
        /// Blok "settings" nowej firmy: domyślne schematy księgowania (FA i VAT dla sprzedaży i
        /// zakupu, MAG dla każdego rodzaju), ustawienia eksportu dla każdego rodzaju dokumentu JPK i
        /// KSeF, kurs NBP, wpisy API i mapowanie pól JPK.
        /// </summary>
        private static XElement GetDefaultSettings()
        {
            return new XElement("settings", new XAttribute("version", Constants.Oldversion),
                new XElement("formulas",
                    FASchema.GetDefaultSchema(Operation.Sell).ToXElement(),
                    FASchema.GetDefaultSchema(Operation.Buy).ToXElement(),
                    Enum.GetValues(typeof(MAG)).Cast<MAG>().Select(m => MAGSchema.GetDefaultSchema(m).ToXElement()),
                    VATSchema.GetDefaultSchema(Operation.Sell).ToXElement(),
                    VATSchema.GetDefaultSchema(Operation.Buy).ToXElement()),
                new XElement("docSchemas"),
                new XElement("exportSettings",
                    new GeneralExportSettings().ToXElement(),
                    Enum.GetValues(typeof(FType)).Cast<FType>().Select(t => new ExportSettings
                    {
                        Type = t,
                        OkresVatWg = t == FType.FAZ || t == FType.V7Z ? OkresVatWg.DatyWplywu : OkresVatWg.DatyWystawienia
                    }.ToXElement())),
                new XElement("ksefExportSettings",
                    Enum.GetValues(typeof(KSeFType)).Cast<KSeFType>().Select(t => new ApiExportSettings { Type = t }.ToXElement())),
                new XElement("rateSettings", new RateSettings().ToXElement()),
                new XElement("apiSettings",
                    new FakturowniaApiSettings().ToXElement(),
                    new AkceptujfakturySettings().ToXElement(),
                    new KSeFAllSett().ToXElement()),
                new XElement("fieldSettings", new FieldSettings().ToXElements()));
        }
    }
}
