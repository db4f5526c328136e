using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ImportJPK.DataModels;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.User;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using IntegratorKSeF.DataModels.XMLDataModels;
using Xunit;

namespace IntegratorKSeF.Tests
{
    [Collection("UserFolder")]
    public class SettingsTests : IDisposable
    {
        private const string Nip = "5260250274";
        private readonly string dir;

        public SettingsTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
            XMLReader.FolderPath = Path.Combine(dir, "ImportJPK");
            Directory.CreateDirectory(XMLReader.FolderPath);
            XMLReader.PreviewPath = Path.Combine(XMLReader.FolderPath, "Preview");
            XMLReader.CertificateFolder = Path.Combine(XMLReader.FolderPath, "Certificate");
            XMLReader.certSettingsPath = Path.Combine(XMLReader.CertificateFolder, "Settings.xml");
        }

        public void Dispose() => Directory.Delete(dir, true);

        private string SettingsPath => Path.Combine(XMLReader.FolderPath, $"CompanySettings-{Nip}.xml");

        [Fact]
        public void NewCompanySettingsAreCreatedWithDefaultsAndReadBack()
        {
            Assert.True(XMLFilesHandler.CompatibilityCheck(Nip));
            var reader = new XMLReader(Nip);

            Assert.True(File.Exists(XMLReader.certSettingsPath));
            Assert.Equal("", reader.GetCertificateSettings(SerwerKsefType.Demo).CertPath);
            Assert.Equal(FType.FAS, reader.GetExportSettings(FType.FAS).Type);
            Assert.Equal(OkresVatWg.DatyWplywu, reader.GetExportSettings(FType.V7Z).OkresVatWg);
            Assert.Equal(new[] { FType.PZ, FType.WZ, FType.PW, FType.RW, FType.MMP, FType.MMR }, reader.GetMagExportSettings().Select(s => s.Type).ToArray());
            Assert.Equal(Enum.GetValues(typeof(KSeFType)).Cast<KSeFType>().ToArray(), reader.GetExportSettings().Select(s => s.Type).ToArray());
            Assert.False(reader.GetGeneralExportSettings().ExportRej);
            Assert.Equal(NBPTable.A, reader.GetRateSettings().Table);
            Assert.False(reader.GetAkceptujfakturySettings().ConnectionIsPossible());
            Assert.Equal("", reader.GetFakturowniaApiSettings().ApiKey);
            Assert.Equal(SerwerKsefType.Produkcja, reader.GetSerwerKsefFromFile());
            Assert.Equal(KSeFAuthorizationType.Token, reader.GetKsefAuthTypeFromFile());
            Assert.Equal("", reader.GetKSeFApiSettings(SerwerKsefType.Produkcja).Token);
            Assert.Single(reader.GetFASchemas(), s => s.IsDefault && s.Operation == Operation.Sell);
            Assert.Single(reader.GetFASchemas(), s => s.IsDefault && s.Operation == Operation.Buy);
            Assert.Equal(Enum.GetValues(typeof(MAG)).Length, reader.GetMAGSchemas().Count(s => s.IsDefault));
            Assert.Equal("221-2", reader.GetVATSchema(Operation.Buy).Vat);
            Assert.Empty(reader.GetDocTypeSchemas(Operation.Buy));
            Assert.All(reader.GetFieldSettings().Fields, f => Assert.Equal(f.DefaultValue, f.Value));
            Assert.False(reader.GetKontrahentBezNipSettings().UseKontrahentBezNip);
            Assert.True(XMLFilesHandler.CompatibilityCheck(Nip));
        }

        [Fact]
        public void OlderSettingsFileIsCompleted()
        {
            XMLFilesHandler.CompatibilityCheck(Nip);
            XDocument doc = XDocument.Load(SettingsPath);
            XElement setts = doc.Root.Element("settings");
            setts.SetAttributeValue("version", "2022.2");
            setts.Element("apiSettings").Elements("service").Remove();
            setts.Element("rateSettings").Remove();
            setts.Element("fieldSettings").Elements().First().Remove();
            doc.Save(SettingsPath);

            Assert.False(XMLFilesHandler.CompatibilityCheck(Nip));
            var reader = new XMLReader(Nip);

            Assert.Equal("", reader.GetFakturowniaApiSettings().BusinessName);
            Assert.Equal("", reader.GetAkceptujfakturySettings().Login);
            Assert.Equal(NBPValueFrom.Mid, reader.GetRateSettings().ValueFrom);
            Assert.Equal("P_2A", reader.GetFieldSettings().Fields.First().Value);
            Assert.True(XMLFilesHandler.CompatibilityCheck(Nip));
        }

        [Fact]
        public void SchemaTokenAndCertificateAreSavedAndReadBack()
        {
            XMLFilesHandler.CompatibilityCheck(Nip);
            var reader = new XMLReader(Nip);
            var schema = new FASchema("Usługi", "USL", "", "201-1", "203-1", "702", "221-1", Operation.Sell, false, null);
            reader.Add(schema);
            var edited = new FASchema("Usługi", "USL", "", "201-1", "203-1", "703", "221-1", Operation.Sell, false, null);
            reader.Edit(schema, edited);
            Assert.Equal("703", new XMLReader(Nip).GetFASchema("Usługi", Operation.Sell).MA);
            new XMLReader(Nip).Remove(edited);
            Assert.Null(new XMLReader(Nip).GetFASchema("Usługi", Operation.Sell));

            const string token = "20251010-EC-ABCDEF0123-0123456789|nip-5260250274|abcdef";
            reader = new XMLReader(Nip);
            reader.Edit(new KSeFApiSettings { Token = token, Nip = "526-025-02-74" }, SerwerKsefType.Test, KSeFAuthorizationType.Certificate);
            Assert.DoesNotContain(token, File.ReadAllText(SettingsPath));
            reader = new XMLReader(Nip);
            Assert.Equal(token, reader.GetKSeFApiSettings(SerwerKsefType.Test).Token);
            Assert.Equal(Nip, reader.GetKSeFApiSettings(SerwerKsefType.Test).Nip);
            Assert.Equal(SerwerKsefType.Test, reader.GetSerwerKsefFromFile());
            Assert.Equal(KSeFAuthorizationType.Certificate, reader.GetKsefAuthTypeFromFile());
            reader.Edit(new KSeFApiSettings { Token = "", Nip = "" }, SerwerKsefType.Test, KSeFAuthorizationType.Token);
            Assert.Equal("", new XMLReader(Nip).GetKSeFApiSettings(SerwerKsefType.Test).Token);

            reader.Edit(new CertificateSettings { Nip = Nip, CertPath = "cert.pem", KeyPath = "key.pem", Password = "tajne", IsSaved = true }, SerwerKsefType.Demo);
            Assert.DoesNotContain("tajne", File.ReadAllText(XMLReader.certSettingsPath));
            CertificateSettings cert = new XMLReader(Nip).GetCertificateSettings(SerwerKsefType.Demo);
            Assert.Equal(("cert.pem", "key.pem", "tajne", true), (cert.CertPath, cert.KeyPath, cert.Password, cert.IsSaved));
            Assert.Equal("", new XMLReader(Nip).GetCertificateSettings(SerwerKsefType.Produkcja).CertPath);
        }

        [Fact]
        public void ContractorMatchIsSavedEditedAndRemoved()
        {
            var kont = new Kontrahent { NIP = "1234563218", Kod = "ALFA", Miejscowosc = "Kraków", Pozycja = 12 };
            Assert.Null(XMLReader.LoadContractorsDoc(Nip));
            XMLReader.CreateContractorsXml(Nip, kont);
            XMLReader.Add(XMLReader.LoadContractorsDoc(Nip), new Kontrahent { NIP = "1234563218", Kod = "ALFA", Miejscowosc = "Tarnów", Pozycja = 13 }, Nip);
            kont.Pozycja = 14;
            XMLReader.Add(XMLReader.LoadContractorsDoc(Nip), kont, Nip);

            var saved = XMLReader.GetContractors(Nip);
            Assert.Equal(new[] { 14, 13 }, saved.Select(k => k.Pozycja));

            XMLReader.Remove(saved.Where(k => k.Miejscowosc == "Tarnów").ToList(), XMLReader.LoadContractorsDoc(Nip));
            Assert.Equal("Kraków", Assert.Single(XMLReader.GetContractors(Nip)).Miejscowosc);
        }

        [Fact]
        public void CompanyIsAddedEditedAndRemovedInCompaniesFile()
        {
            XMLFilesHandler.CreateCompaniesFile();
            var company = new Company { Name = "Firma", Shortcut = "FIR", Server = @"SRV\SQL", Database = "FK_FIR", User = "Admin", ITG = ITG.F50, SQLAutho = new SQLAuthorization("sa", "hasło") };
            XMLReader.Add(company);
            Assert.DoesNotContain("hasło", File.ReadAllText(Path.Combine(XMLReader.FolderPath, "companies.xml")));

            Company read = Assert.Single(XMLReader.GetCompanies());
            Assert.Equal(("Firma", "FIR", @"SRV\SQL", "FK_FIR", ITG.F50), (read.Name, read.Shortcut, read.Server, read.Database, read.ITG));
            Assert.Equal((true, "sa", "hasło"), (read.SQLAutho.SQLAuth, read.SQLAutho.UserName, read.SQLAutho.Pass));

            var changed = new Company { Name = "Firma 2", Shortcut = "FIR", Server = "SRV", Database = "FK_FIR", User = "Admin", ITG = ITG.ERP };
            XMLReader.Edit(changed, read);
            read = Assert.Single(XMLReader.GetCompanies());
            Assert.Equal(("Firma 2", false), (read.Name, read.SQLAutho.SQLAuth));
            XMLReader.Remove(read);
            Assert.Empty(XMLReader.GetCompanies());
        }

        [Fact]
        public void UserOfUnreachableDatabaseIsNotLoggedIn()
        {
            var user = new FKUser(new Company { Server = "127.0.0.1,1", Database = "FK", SQLAutho = new SQLAuthorization("sa", "x") });
            Assert.False(user.ConnectionCheck());
            Assert.Null(user.NIP);
            Assert.Null(user.Data);
        }
    }
}
