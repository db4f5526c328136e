/*
 * Exercises the per-company settings files: a new company gets a file of defaults, an older file
 * is completed, and schemas, KSeF tokens and certificate settings are saved and read back. Saved
 * settings are also traced through KSeF invoices to an export. Contractor matches, the companies
 * list and a failed log-in are checked as well. Every test first points XMLReader's static folder
 * paths at its own temporary folder, which is deleted afterwards. Most checks build a fresh
 * XMLReader, so they prove a change reached the files and not just one reader's memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ImportJPK.DataModels;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.User;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.XMLDataModels;
using Xunit;

namespace IntegratorKSeF.Tests
{
    /// <summary>
    /// XMLReader's paths are static and shared, so tests in this collection must not run in
    /// parallel with others that use them.
    /// </summary>
    [Collection("UserFolder")]
    public class SettingsTests : IDisposable
    {
        private const string Nip = "5260250274";
        private readonly string dir;

        public SettingsTests()
        {
            // xUnit builds a new instance for each test, so each test gets an empty folder of its
            // own.
            dir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
            // The static paths are set before any reader or handler call, since those calls read
            // them to find every settings file.
            XMLReader.FolderPath = Path.Combine(dir, "ImportJPK");
            Directory.CreateDirectory(XMLReader.FolderPath);
            XMLReader.PreviewPath = Path.Combine(XMLReader.FolderPath, "Preview");
            XMLReader.CertificateFolder = Path.Combine(XMLReader.FolderPath, "Certificate");
            XMLReader.certSettingsPath = Path.Combine(XMLReader.CertificateFolder, "Settings.xml");
        }

        /// <summary>
        /// Removes the whole temporary tree, including the settings, certificate and companies
        /// files.
        /// </summary>
        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// The company file is named by NIP; the upgrade test edits it directly through this path.
        /// </summary>
        private string SettingsPath => Path.Combine(XMLReader.FolderPath, $"CompanySettings-{Nip}.xml");

        [Fact]
        public void NewCompanySettingsAreCreatedWithDefaultsAndReadBack()
        {
            // No settings file exists yet, and the check still reports true; afterwards the file
            // is present.
            Assert.True(XMLFilesHandler.CompatibilityCheck(Nip));
            var reader = new XMLReader(Nip);

            Assert.True(File.Exists(XMLReader.certSettingsPath));
            Assert.Equal("", reader.GetCertificateSettings(SerwerKsefType.Demo).CertPath);
            Assert.Equal(FType.FAS, reader.GetExportSettings(FType.FAS).Type);
            Assert.Equal(OkresVatWg.DatyWplywu, reader.GetExportSettings(FType.V7Z).OkresVatWg);
            Assert.Equal(new[] { FType.PZ, FType.WZ, FType.PW, FType.RW, FType.MMP, FType.MMR }, reader.GetMagExportSettings().Select(s => s.Type).ToArray());
            // One export setting per KSeFType value, in enum order; the year-export test indexes
            // this list by the cast VAT value.
            Assert.Equal(Enum.GetValues(typeof(KSeFType)).Cast<KSeFType>().ToArray(), reader.GetExportSettings().Select(s => s.Type).ToArray());
            Assert.False(reader.GetGeneralExportSettings().ExportRej);
            Assert.Equal(NBPTable.A, reader.GetRateSettings().Table);
            Assert.False(reader.GetAkceptujfakturySettings().ConnectionIsPossible());
            Assert.Equal("", reader.GetFakturowniaApiSettings().ApiKey);
            Assert.Equal(SerwerKsefType.Produkcja, reader.GetSerwerKsefFromFile());
            Assert.Equal(KSeFAuthorizationType.Token, reader.GetKsefAuthTypeFromFile());
            Assert.Equal("", reader.GetKSeFApiSettings(SerwerKsefType.Produkcja).Token);
            // Each operation has exactly one default FA schema.
            Assert.Single(reader.GetFASchemas(), s => s.IsDefault && s.Operation == Operation.Sell);
            Assert.Single(reader.GetFASchemas(), s => s.IsDefault && s.Operation == Operation.Buy);
            // One default warehouse schema per MAG value.
            Assert.Equal(Enum.GetValues(typeof(MAG)).Length, reader.GetMAGSchemas().Count(s => s.IsDefault));
            Assert.Equal("221-2", reader.GetVATSchema(Operation.Buy).Vat);
            Assert.Empty(reader.GetDocTypeSchemas(Operation.Buy));
            // A new file leaves every field at its default value.
            Assert.All(reader.GetFieldSettings().Fields, f => Assert.Equal(f.DefaultValue, f.Value));
            Assert.False(reader.GetKontrahentBezNipSettings().UseKontrahentBezNip);
            // A second check on the now current file passes as well.
            Assert.True(XMLFilesHandler.CompatibilityCheck(Nip));
        }

        [Fact]
        public void OlderSettingsFileIsCompleted()
        {
            // Writes a current file first, so that it can then be aged by hand.
            XMLFilesHandler.CompatibilityCheck(Nip);
            XDocument doc = XDocument.Load(SettingsPath);
            XElement setts = doc.Root.Element("settings");
            // An older version number, together with the removed service entries, rate settings
            // and first field, stands for a file saved by an earlier release.
            setts.SetAttributeValue("version", "2022.2");
            setts.Element("apiSettings").Elements("service").Remove();
            setts.Element("rateSettings").Remove();
            setts.Element("fieldSettings").Elements().First().Remove();
            doc.Save(SettingsPath);

            // The older version makes the check fail; the reader built next must complete the
            // file.
            Assert.False(XMLFilesHandler.CompatibilityCheck(Nip));
            var reader = new XMLReader(Nip);

            // Each removed piece comes back with its default value: empty API names, rates taken
            // from the mid value and the first field set to P_2A.
            Assert.Equal("", reader.GetFakturowniaApiSettings().BusinessName);
            Assert.Equal("", reader.GetAkceptujfakturySettings().Login);
            Assert.Equal(NBPValueFrom.Mid, reader.GetRateSettings().ValueFrom);
            Assert.Equal("P_2A", reader.GetFieldSettings().Fields.First().Value);
            // Once the reader has run, the completed file passes the check.
            Assert.True(XMLFilesHandler.CompatibilityCheck(Nip));
        }

        [Fact]
        public void SchemaTokenAndCertificateAreSavedAndReadBack()
        {
            XMLFilesHandler.CompatibilityCheck(Nip);
            var reader = new XMLReader(Nip);
            // The edited schema differs only in the 702 account, which becomes 703 and is read
            // back as MA.
            var schema = new FASchema("Usługi", "USL", "", "201-1", "203-1", "702", "221-1", Operation.Sell, false, null);
            reader.Add(schema);
            var edited = new FASchema("Usługi", "USL", "", "201-1", "203-1", "703", "221-1", Operation.Sell, false, null);
            // Edit finds the stored schema from the old object and replaces it with the new one.
            reader.Edit(schema, edited);
            Assert.Equal("703", new XMLReader(Nip).GetFASchema("Usługi", Operation.Sell).MA);
            // Removal is done with the edited object, which matches what is now stored.
            new XMLReader(Nip).Remove(edited);
            // A lookup by name and operation returns null once the schema is gone.
            Assert.Null(new XMLReader(Nip).GetFASchema("Usługi", Operation.Sell));

            const string token = "20251010-EC-ABCDEF0123-0123456789|nip-5260250274|abcdef";
            reader = new XMLReader(Nip);
            // The NIP is given with dashes, and the server and auth type are saved in the same
            // call.
            reader.Edit(new KSeFApiSettings { Token = token, Nip = "526-025-02-74" }, SerwerKsefType.Test, KSeFAuthorizationType.Certificate);
            // The token must not appear as plain text in the file.
            Assert.DoesNotContain(token, File.ReadAllText(SettingsPath));
            reader = new XMLReader(Nip);
            Assert.Equal(token, reader.GetKSeFApiSettings(SerwerKsefType.Test).Token);
            // The NIP comes back as digits only, without the dashes.
            Assert.Equal(Nip, reader.GetKSeFApiSettings(SerwerKsefType.Test).Nip);
            // The last saved server and auth type become the ones the file reports.
            Assert.Equal(SerwerKsefType.Test, reader.GetSerwerKsefFromFile());
            Assert.Equal(KSeFAuthorizationType.Certificate, reader.GetKsefAuthTypeFromFile());
            // Saving a blank token clears the stored one rather than keeping the old value.
            reader.Edit(new KSeFApiSettings { Token = "", Nip = "" }, SerwerKsefType.Test, KSeFAuthorizationType.Token);
            Assert.Equal("", new XMLReader(Nip).GetKSeFApiSettings(SerwerKsefType.Test).Token);

            // Certificate settings go to the shared certificate file, under the chosen server.
            reader.Edit(new CertificateSettings { Nip = Nip, CertPath = "cert.pem", KeyPath = "key.pem", Password = "tajne", IsSaved = true }, SerwerKsefType.Demo);
            // The password is not stored as plain text.
            Assert.DoesNotContain("tajne", File.ReadAllText(XMLReader.certSettingsPath));
            CertificateSettings cert = new XMLReader(Nip).GetCertificateSettings(SerwerKsefType.Demo);
            Assert.Equal(("cert.pem", "key.pem", "tajne", true), (cert.CertPath, cert.KeyPath, cert.Password, cert.IsSaved));
            // Saving for Demo leaves the Produkcja entry at its empty default.
            Assert.Equal("", new XMLReader(Nip).GetCertificateSettings(SerwerKsefType.Produkcja).CertPath);
        }

        /// <summary>
        /// What the settings window saves through the open view's reader steers the next KSeF
        /// invoices and their export at once, as FKUserView applies and exports them.
        /// </summary>
        [Fact]
        public async Task YearExportWgKSeFSettingAndDocTypeSchemaSavedInSettingsReachTheInvoicesAndExport()
        {
            XMLFilesHandler.CompatibilityCheck(Nip);
            var reader = new XMLReader(Nip);
            // In year 6 the shortcut FVS has ID 1; in year 7 FVS is 11 and FKS is 12. Choosing the
            // year therefore decides which IDs the invoices get.
            var data = new FKUserData(new List<Year> { new Year { ID = 6, Value = "2023" }, new Year { ID = 7, Value = "2024" } }, new List<Rejestr> { new Rejestr(1, "Sprzedaż 23%", 23), new Rejestr(2, "Korekty", 23) },
                new List<DocDefinitions>
                {
                    new DocDefinitions { Year = new Year { ID = 6 }, Definitions = { new DefinicjaDokumentu { ID = 1, Shortcut = "FVS" } } },
                    new DocDefinitions { Year = new Year { ID = 7 }, Definitions = { new DefinicjaDokumentu { ID = 11, Shortcut = "FVS" }, new DefinicjaDokumentu { ID = 12, Shortcut = "FKS" } } },
                });

            GeneralExportSettings general = reader.GetGeneralExportSettings();
            // Year ID 7 is selected, so definitions resolve to 11 and 12.
            general.YearID = 7;
            // Exporting by item gives one entry per invoice position in the export.
            general.ExportWg = ExportWg.Pozycji;
            reader.Edit(general);
            // The VAT settings set the default sale document shortcut, register 1 and description
            // for invoices that no schema matches.
            ApiExportSettings vat = reader.GetExportSettings()[(int)KSeFType.VAT];
            vat.DefVatSp = "FVS";
            vat.DefRejSp = 1;
            vat.DefTrescSp = "Sprzedaż KSeF";
            reader.Edit(vat);
            // Invoices matching the phrase FK/ get the FKS definition and register 2 instead of
            // the defaults.
            reader.Add(new DocTypeSchema { Phrase = "FK/", DocDefShortcut = "FKS", RejVatID = 2, SchemaName = "Schemat domyślny-sprzedaż", Operation = Operation.Sell });

            var day = new DateTime(2024, 3, 15);
            // Each sale has a net of 100, VAT of 23 and gross of 123, split into positions of 60
            // and 40.
            Faktura_KSeF Sale(string kod) => new Faktura_KSeF(kod, "PLN", new List<Zapis> { new Zapis(100, 23, "23") }, 123, Operation.Sell, day, day, day,
                new Kontrahent("ul. Długa 1", "00-950 Warszawa", "ACME", "PL", "5260250274"), new Kontrahent("ul. Polna 1", "00-001 Warszawa", "Nasza firma", "PL", Nip))
            {
                Pozycje = new List<Pozycja> { new Pozycja("Towar", "szt", "1", "60", 60, "23", "", false), new Pozycja("Usługa", "szt", "1", "40", 40, "23", "", false) },
                IsChecked = true
            };
            // The two invoices differ only in number, so only the FK/ phrase can tell them apart.
            Faktura_KSeF fv = Sale("FV/1/2024"), fk = Sale("FK/1/2024");
            var doc = new KSeFFa2(new JPKHeader(), new List<Faktura_KSeF> { fv, fk });

            // The reader the view kept at log-in sees the saves: FKUserView.ApplySettings/ApplySchemas(FakturyKSeFView2), ApplyDefDocSettings.
            DocDefinitions defs = data.Definicje.Find(d => d.Year.ID == data.Years.Find(y => y.ID == reader.GetGeneralExportSettings().YearID).ID);
            // These calls run in the order the view uses: settings, then FA schemas, then document
            // types.
            doc.ApplySettings(reader.GetExportSettings(), reader.GetDocTypeSchemas(Operation.Sell), defs, data.Rejestry, reader.GetGeneralExportSettings().ExportWg, true, Operation.Sell);
            doc.ApplySchemas(reader.GetFASchemas());
            doc.SetDocType(defs, data.Rejestry, reader.GetDocTypeSchemas(Operation.Sell), reader.GetFASchemas(), Operation.Sell);

            // FV/1/2024 matches no phrase, so it takes the defaults: FVS in year 7 is ID 11, with
            // register 1 and the default description.
            Assert.Equal((11, 1, "Sprzedaż KSeF"), (fv.Definition.ID, fv.Rejestr.ID, fv.Description));
            // FK/1/2024 matches the schema phrase: FKS in year 7 is ID 12, with register 2.
            Assert.Equal((12, 2), (fk.Definition.ID, fk.Rejestr.ID));

            // A fresh database name keeps the documents of this test separate.
            string db = "settings-" + Guid.NewGuid();
            Symfonia.Baza baza = Symfonia.Baza.Otworz(db);
            // The contractor's NIP matches the invoice seller's, so the export can find an
            // existing contractor.
            baza.DodajKontrahenta(new Symfonia.Pola { ["skrot"] = "ACME", ["nazwa"] = "ACME", ["nip"] = "5260250274" });
            var exporter = new JPKExporter(db, doc, reader.GetGeneralExportSettings(), ITG.ERP, reader.GetKontrahentBezNipSettings(), false);
            // Only the FV invoice is exported.
            Assert.True(await exporter.KSeFExport(fv));

            Symfonia.Dokument dok = Assert.Single(baza.Dokumenty);
            // The buffer holds year ID 7, and the shortcut and description come from the VAT
            // settings.
            Assert.Equal(("7,BUFOR", "FVS", "Sprzedaż KSeF"), (dok.Bufor, (string)dok.Value["skrot"], (string)dok.Value["tresc"]));
            // After the first entry, each of the two positions has its own 731-2 entry carrying
            // its name, because export goes by item.
            Assert.Equal(new[] { ("731-2", "Towar"), ("731-2", "Usługa") }, dok.Grupy.Single().Zapisy.Skip(1).Take(2).Select(z => (z.Konto, (string)z.Value["opis"])));
        }

        [Fact]
        public void ContractorMatchIsSavedEditedAndRemoved()
        {
            var kont = new Kontrahent { NIP = "1234563218", Kod = "ALFA", Miejscowosc = "Kraków", Pozycja = 12 };
            // Before the first save there is no contractors file, so loading returns null.
            Assert.Null(XMLReader.LoadContractorsDoc(Nip));
            XMLReader.CreateContractorsXml(Nip, kont);
            // Same NIP and code as the first match, but a different city, so this is stored as a
            // second entry.
            XMLReader.Add(XMLReader.LoadContractorsDoc(Nip), new Kontrahent { NIP = "1234563218", Kod = "ALFA", Miejscowosc = "Tarnów", Pozycja = 13 }, Nip);
            kont.Pozycja = 14;
            // Re-adding the Kraków match with position 14 updates its entry in place: the order
            // becomes 14 and then 13, not 13 and then 14.
            XMLReader.Add(XMLReader.LoadContractorsDoc(Nip), kont, Nip);

            var saved = XMLReader.GetContractors(Nip);
            Assert.Equal(new[] { 14, 13 }, saved.Select(k => k.Pozycja));

            // Only the Tarnów entry is removed, selected by city.
            XMLReader.Remove(saved.Where(k => k.Miejscowosc == "Tarnów").ToList(), XMLReader.LoadContractorsDoc(Nip));
            Assert.Equal("Kraków", Assert.Single(XMLReader.GetContractors(Nip)).Miejscowosc);
        }

        [Fact]
        public void CompanyIsAddedEditedAndRemovedInCompaniesFile()
        {
            XMLFilesHandler.CreateCompaniesFile();
            // With SQL authentication, the user name and password are stored along with the
            // company.
            var company = new Company { Name = "Firma", Shortcut = "FIR", Server = @"SRV\SQL", Database = "FK_FIR", User = "Admin", ITG = ITG.F50, SQLAutho = new SQLAuthorization("sa", "hasło") };
            XMLReader.Add(company);
            // The SQL password must not appear as plain text in the companies file.
            Assert.DoesNotContain("hasło", File.ReadAllText(Path.Combine(XMLReader.FolderPath, "companies.xml")));

            Company read = Assert.Single(XMLReader.GetCompanies());
            Assert.Equal(("Firma", "FIR", @"SRV\SQL", "FK_FIR", ITG.F50), (read.Name, read.Shortcut, read.Server, read.Database, read.ITG));
            // A company saved with SQLAuthorization reads back with SQLAuth set and the password
            // recovered.
            Assert.Equal((true, "sa", "hasło"), (read.SQLAutho.SQLAuth, read.SQLAutho.UserName, read.SQLAutho.Pass));

            // The changed company has no SQLAutho, so SQL authentication should be dropped.
            var changed = new Company { Name = "Firma 2", Shortcut = "FIR", Server = "SRV", Database = "FK_FIR", User = "Admin", ITG = ITG.ERP };
            XMLReader.Edit(changed, read);
            read = Assert.Single(XMLReader.GetCompanies());
            // Reading back after the edit still gives an SQLAutho object, but with SQLAuth false.
            Assert.Equal(("Firma 2", false), (read.Name, read.SQLAutho.SQLAuth));
            XMLReader.Remove(read);
            Assert.Empty(XMLReader.GetCompanies());
        }

        [Fact]
        public void UserOfUnreachableDatabaseIsNotLoggedIn()
        {
            // Port 1 on loopback does not answer, so the connection fails.
            var user = new FKUser(new Company { Server = "127.0.0.1,1", Database = "FK", SQLAutho = new SQLAuthorization("sa", "x") });
            Assert.False(user.ConnectionCheck());
            // A failed check leaves NIP and Data unset.
            Assert.Null(user.NIP);
            Assert.Null(user.Data);
        }
    }
}
