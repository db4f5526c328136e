using System;
using System.Collections.Generic;
using System.IO;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.Tools;
using MonitorLicencji.Models;
using Xunit;

namespace IntegratorKSeF.Tests
{
    public class LicenceTests
    {
        private static Licence Registration() => new Licence
        {
            NIP = "526-000-12-46",
            Firma = "Biuro Rachunkowe Test",
            ImieNazwisko = "Jan Kowalski",
            Email = "jan.kowalski@example.com",
            Telefon = "+48 600 100 200",
        };

        [Fact]
        public void CheckValidationFlagsEachBadField()
        {
            Assert.Equal(new byte[] { 0, 0, 0, 0 }, Registration().CheckValidation());

            var empty = Registration();
            empty.Firma = "";
            Assert.Equal(new byte[] { 1, 0, 0, 0 }, empty.CheckValidation());

            var email = Registration();
            email.Email = "jan.kowalski@example";
            Assert.Equal(new byte[] { 0, 1, 0, 0 }, email.CheckValidation());

            var nip = Registration();
            nip.NIP = "5260001247"; // zła cyfra kontrolna
            Assert.Equal(new byte[] { 0, 0, 1, 0 }, nip.CheckValidation());
            nip.NIP = "526000124";  // 9 cyfr
            Assert.Equal(new byte[] { 0, 0, 1, 0 }, nip.CheckValidation());

            var phone = Registration();
            phone.Telefon = "600 10";
            Assert.Equal(new byte[] { 0, 0, 0, 1 }, phone.CheckValidation());

            // Puste pola ustawiają tylko [0]; format sprawdzany jest dla pól wypełnionych.
            Assert.Equal(new byte[] { 1, 0, 0, 0 }, new Licence().CheckValidation());
        }

        [Fact]
        public void DocumentLimitOfZeroMeansNoLimit()
        {
            // Plik JPK z 80 dokumentami wczytany z limitem licencji (Licence.FunLimitDok).
            JPK_FA Load(int funLimitDok) => new JPK_FA(new JPKHeader { Count = 80 }, new List<Faktura_FA>(), funLimitDok);

            Assert.False(Load(0).CzyIloscDokOgraniczonaLimitem);
            Assert.True(Load(50).CzyIloscDokOgraniczonaLimitem);
            Assert.False(Load(80).CzyIloscDokOgraniczonaLimitem);
        }

        [Fact]
        public void LicenceServerAndLicenceFileNeverGiveALicence()
        {
            var database = new LicenseDatabase();
            Assert.Throws<InvalidOperationException>(() => database.OpenConnection());
            Assert.Throws<InvalidOperationException>(() => database.GetLicence("F50-000001"));
            Assert.Throws<InvalidOperationException>(() => database.GetAllFunctions("F50-000001"));

            string file = Path.Combine(Path.GetTempPath(), "licence-test-" + Guid.NewGuid() + ".lic");
            File.WriteAllText(file, "{\"Limit\":0,\"Licence\":\"F50-000001\",\"EndDate\":\"2099-12-31T00:00:00\"}");
            try
            {
                Assert.False(Encoder.LoadLicenceFile(file));
                Assert.Throws<InvalidOperationException>(() => Encoder.GetEncryptedData());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
