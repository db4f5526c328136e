using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FluentFTP.Exceptions;
using IntegratorKSeF.DataModels.AkceptujFakturyFtp;
using Xunit;

namespace IntegratorKSeF.Tests.Ftp
{
    public class FtpTests : IClassFixture<FtpServerFixture>
    {
        private readonly FtpServerFixture _ftp;

        public FtpTests(FtpServerFixture ftp)
        {
            _ftp = ftp;
        }

        [Fact]
        public void UploadPutsInvoicesIntoCompanyFolderNotYetThere()
        {
            var ftp = new FtpService(FtpServerFixture.Host, FtpServerFixture.Login, FtpServerFixture.Password);

            ftp.UploadFile("1111111111/Zakup/5265877635-20250901-0100A0B1C2D3-E4.xml", "<Faktura>1</Faktura>");
            ftp.UploadFile("1111111111/Zakup/5265877635-20250902-0200A0B1C2D3-F5.xml", "<Faktura>2 zażółć</Faktura>");

            string folder = Path.Combine(_ftp.Root, "1111111111", "Zakup");
            Assert.Equal("<Faktura>1</Faktura>", File.ReadAllText(Path.Combine(folder, "5265877635-20250901-0100A0B1C2D3-E4.xml")));
            Assert.Equal("<Faktura>2 zażółć</Faktura>", File.ReadAllText(Path.Combine(folder, "5265877635-20250902-0200A0B1C2D3-F5.xml")));
        }

        [Fact]
        public async Task StatusFilesAndXmlNamesAreRead()
        {
            string folder = Path.Combine(_ftp.Root, "2222222222", "Zakup");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "A-1.xml"), "<a/>");
            File.WriteAllText(Path.Combine(folder, "A-1.json"), "{\"status_dokumentu\":\"zaakceptowany\"}");
            File.WriteAllText(Path.Combine(folder, "B-2.xml"), "<b/>");
            var ftp = new FtpService(FtpServerFixture.Host, FtpServerFixture.Login, FtpServerFixture.Password);

            var files = await ftp.DownloadAllFiles("2222222222/Zakup");
            var xmlNames = ftp.GetXmlFileNames("2222222222/Zakup");

            Assert.Equal("{\"status_dokumentu\":\"zaakceptowany\"}", Assert.Single(files).Value);
            Assert.Equal(new[] { "A-1", "B-2" }, xmlNames.OrderBy(n => n));
        }

        [Fact]
        public async Task WrongPasswordIsReported()
        {
            await Assert.ThrowsAsync<FtpAuthenticationException>(() =>
                new FtpService(FtpServerFixture.Host, FtpServerFixture.Login, "zle-haslo").DownloadAllFiles("2222222222/Zakup"));
            Assert.Throws<FtpAuthenticationException>(() =>
                new FtpService(FtpServerFixture.Host, FtpServerFixture.Login, "zle-haslo").UploadFile("2222222222/Zakup/C-3.xml", "<c/>"));
        }
    }
}
