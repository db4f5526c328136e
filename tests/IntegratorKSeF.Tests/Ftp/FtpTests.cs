/*
 * Runs DocumentService against the shared FTP server: uploading invoice XML, reading approval
 * statuses back from JSON files, and failing to log in. Each test gets its own temporary settings
 * folder, set through XMLReader's static paths, and its own FTP NIP, so its files land in a
 * separate folder on the one server the class shares. The Company helper saves the access settings
 * and returns a second reader, so every test also checks that the settings survive a save and
 * reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FluentFTP.Exceptions;
using ImportJPK.DataModels;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using IntegratorKSeF.DataModels.AkceptujFakturyFtp;
using IntegratorKSeF.DataModels.AkceptujFakturyFtp.Models;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.XMLDataModels;
using Xunit;

namespace IntegratorKSeF.Tests.Ftp
{
    /// <summary>
    /// The AkceptujFaktury jobs of the KSeF 2.0 tab, as FakturyKSeFView2 runs them: the company's
    /// settings give the FTP account and folder, DocumentService does the work.
    /// </summary>
    [Collection("UserFolder")]
    public class FtpTests : IClassFixture<FtpServerFixture>, IDisposable
    {
        private const string Nip = "5260250274";
        private readonly FtpServerFixture _ftp;
        private readonly string dir;

        /// <summary>
        /// XMLReader's paths are static and are reset here for each test; the collection keeps
        /// these tests from running in parallel with other tests in the same collection.
        /// </summary>
        public FtpTests(FtpServerFixture ftp)
        {
            _ftp = ftp;
            dir = Path.Combine(Path.GetTempPath(), "ftp-settings-" + Guid.NewGuid().ToString("N"));
            XMLReader.FolderPath = Path.Combine(dir, "ImportJPK");
            Directory.CreateDirectory(XMLReader.FolderPath);
            XMLReader.PreviewPath = Path.Combine(XMLReader.FolderPath, "Preview");
            XMLReader.CertificateFolder = Path.Combine(XMLReader.FolderPath, "Certificate");
            XMLReader.certSettingsPath = Path.Combine(XMLReader.CertificateFolder, "Settings.xml");
            // Runs after the paths have been moved, so anything it writes goes into the temporary
            // folder.
            XMLFilesHandler.CompatibilityCheck(Nip);
        }

        /// <summary>
        /// Deletes only the settings folder; uploaded files stay on the server until the fixture's
        /// Dispose.
        /// </summary>
        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// The access settings saved as DefaultValuesWindow.SaveAccessSettings saves them, through its own
        /// reader; the returned reader reads them back as FKUserView's reader of the next log in does,
        /// and path is the view's folder.
        /// </summary>
        private XMLReader Company(string ftpNip, string password, out string path)
        {
            var window = new XMLReader(Nip);
            window.Edit(new FakturowniaApiSettings { BusinessName = "biuro-rachunkowe", ApiKey = "klucz-api" });
            window.Edit(new AkceptujfakturySettings { FtpDomain = FtpServerFixture.Host, Login = FtpServerFixture.Login, Password = password, FtpNip = ftpNip });
            var reader = new XMLReader(Nip);
            var akcSett = reader.GetAkceptujfakturySettings();
            // This check passes even with a wrong password, so it does not log in.
            Assert.True(akcSett.ConnectionIsPossible());
            // The remote folder is the FTP NIP followed by the purchase direction's description
            // without Polish diacritics, which the tests find on disk as Zakup.
            path = akcSett.FtpNip + "/" + Operation.Buy.ToDescription().RemovePolishDiacritics();
            return reader;
        }

        [Fact]
        public void UploadPutsTickedInvoicesIntoCompanyFolder()
        {
            var reader = Company("1111111111", FtpServerFixture.Password, out string path);
            // The saved settings file must not contain the FTP password in plain text.
            Assert.DoesNotContain(FtpServerFixture.Password, File.ReadAllText(Path.Combine(XMLReader.FolderPath, $"CompanySettings-{Nip}.xml")));
            // MainWindow.Fakturownia_Click hands these to FKUserView.FakturowniaApiGetFaktury, which builds
            // https://{BusinessName}.fakturownia.pl/invoices.json?...&api_token={ApiKey} (a UserControl: not run here).
            FakturowniaApiSettings fakturownia = reader.GetFakturowniaApiSettings();
            Assert.Equal(("biuro-rachunkowe", "klucz-api"), (fakturownia.BusinessName, fakturownia.ApiKey));
            var faktury = new[]
            {
                new Faktura_KSeF { KSeFNr = "5265877635-20250901-0100A0B1C2D3-E4", Xml = "<Faktura><P_2>FV 1/09</P_2></Faktura>" },
                new Faktura_KSeF { KSeFNr = "7010002137-20250902-0200A0B1C2D3-F5", Xml = "<Faktura><P_2>Usługa zażółć</P_2></Faktura>" },
            };

            var documentService = new DocumentService(reader);
            // Called without await, and the files are checked right afterwards, so the upload has
            // finished when the call returns.
            foreach (var ksef in faktury)
                documentService.UploadDocumentAsync(path, new DocumentRecord { XmlContent = ksef.Xml, FileName = ksef.KSeFNr });

            string folder = Path.Combine(_ftp.Root, "1111111111", "Zakup");
            // Each file is named after its KSeF number with .xml; the array is already in name
            // order, matching the sorted listing.
            Assert.Equal(faktury.Select(f => f.KSeFNr + ".xml"), Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            foreach (var ksef in faktury)
                Assert.Equal(ksef.Xml, File.ReadAllText(Path.Combine(folder, ksef.KSeFNr + ".xml")));
        }

        [Fact]
        public async Task StatusesComeBackUnderTheirKSeFNumbers()
        {
            var reader = Company("2222222222", FtpServerFixture.Password, out string path);
            string folder = Path.Combine(_ftp.Root, "2222222222", "Zakup");
            // The folder is created by hand, because these XML files stand for invoices sent
            // earlier.
            Directory.CreateDirectory(folder);
            var faktury = new[] { "A-20250901-01", "B-20250902-02", "C-20250903-03", "D-20250904-04", "E-20250905-05" }
                .Select(nr => new Faktura_KSeF { KSeFNr = nr }).ToList();
            // D gets no XML, so it is absent from the results even though it is in the list passed
            // in.
            foreach (var nr in new[] { "A-20250901-01", "B-20250902-02", "C-20250903-03", "E-20250905-05" })
                File.WriteAllText(Path.Combine(folder, nr + ".xml"), "<Faktura/>");
            // A full status JSON with a date in yyyy-MM-dd HH:mm:ss form.
            File.WriteAllText(Path.Combine(folder, "A-20250901-01.json"),
                "{\"status_dokumentu\":\"zaakceptowany\",\"data_statusu\":\"2025-09-05 14:30:00\",\"uzytkownik_statusu\":\"Anna\",\"opis_dokumentu\":\"Materiały biurowe\",\"notatka_dokumentu\":\"\",\"accountingType\":2}");
            // The date is in dd.MM.yyyy form, and the test expects DateTime.MinValue back for it.
            File.WriteAllText(Path.Combine(folder, "B-20250902-02.json"),
                "{\"status_dokumentu\":\"odrzucony\",\"data_statusu\":\"05.09.2025\",\"opis_dokumentu\":\"Zła kwota\",\"accountingType\":1}");
            // accountingType is text here, and the test expects the default status for this
            // invoice, the same as for one with no JSON.
            File.WriteAllText(Path.Combine(folder, "E-20250905-05.json"), "{\"status_dokumentu\":\"zaakceptowany\",\"accountingType\":\"dwa\"}");

            // Results are keyed by FileName, which is the KSeF number without an extension.
            var records = (await new DocumentService(reader).GetAllStatusesAsync(path, faktury)).ToDictionary(r => r.FileName);

            Assert.Equal(new[] { "A-20250901-01", "B-20250902-02", "C-20250903-03", "E-20250905-05" }, records.Keys.OrderBy(k => k));
            var a = records["A-20250901-01"].Metadata;
            Assert.Equal(("zaakceptowany", "Materiały biurowe", 2, new DateTime(2025, 9, 5, 14, 30, 0)), (a.StatusDokumentu, a.OpisDokumentu, a.TypKsięgowy, a.DataStatusu));
            var b = records["B-20250902-02"].Metadata;
            Assert.Equal(("odrzucony", "Zła kwota", 1, DateTime.MinValue), (b.StatusDokumentu, b.OpisDokumentu, b.TypKsięgowy, b.DataStatusu));
            // An invoice sent without a JSON yet, and one whose JSON cannot be read, wait for approval.
            Assert.Equal(Constants.defaultAkcStatus, records["C-20250903-03"].Metadata.StatusDokumentu);
            Assert.Equal(Constants.defaultAkcStatus, records["E-20250905-05"].Metadata.StatusDokumentu);
        }

        [Fact]
        public async Task WrongPasswordIsReported()
        {
            var reader = Company("3333333333", "zle-haslo", out string path);

            // Even with an empty invoice list, the status read logs in and throws.
            await Assert.ThrowsAsync<FtpAuthenticationException>(() => new DocumentService(reader).GetAllStatusesAsync(path, new List<Faktura_KSeF>()));
            // The upload throws synchronously, so Assert.Throws is used rather than ThrowsAsync.
            Assert.Throws<FtpAuthenticationException>(() => new DocumentService(reader).UploadDocumentAsync(path, new DocumentRecord { FileName = "E-1", XmlContent = "<Faktura/>" }));
        }
    }
}
