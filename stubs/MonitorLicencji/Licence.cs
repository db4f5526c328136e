// Stand-in for MonitorLicencji.Models.Licence of the licence library (not served here): the
// licence as the program reads it. Nothing here makes or grants a licence; tests build their own.
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace MonitorLicencji.Models
{
    public class Licence
    {
        // Numer licencji Symfonii, z którą licencja jest związana.
        public string LicSymf { get; set; }
        public DateTime DataLicStart { get; set; }
        public DateTime DataLicEnd { get; set; }
        public bool Aktywny { get; set; }
        public bool? LicCancelled { get; set; }
        // Limit dokumentów jednego wczytania; 0 = bez limitu.
        public int FunLimitDok { get; set; }
        public bool FunAkceptuj { get; set; }
        public bool FunPrevDoc { get; set; }
        public bool Valided { get; set; }
        public string ProgramUrl { get; set; }

        // Dane licencjobiorcy.
        public string NIP { get; set; }
        public string Firma { get; set; }
        public string ImieNazwisko { get; set; }
        public string Email { get; set; }
        public string Telefon { get; set; }

        public bool Equal(Licence licence)
        {
            return licence != null
                && LicSymf == licence.LicSymf
                && DataLicStart == licence.DataLicStart
                && DataLicEnd == licence.DataLicEnd
                && Aktywny == licence.Aktywny
                && LicCancelled == licence.LicCancelled
                && FunLimitDok == licence.FunLimitDok
                && FunAkceptuj == licence.FunAkceptuj
                && FunPrevDoc == licence.FunPrevDoc
                && ProgramUrl == licence.ProgramUrl
                && NIP == licence.NIP
                && Firma == licence.Firma
                && ImieNazwisko == licence.ImieNazwisko
                && Email == licence.Email
                && Telefon == licence.Telefon;
        }

        /// <summary>
        /// Flagi błędów formularza (1 = błąd): [0] puste pole obowiązkowe, [1] e-mail, [2] NIP,
        /// [3] telefon. Niepuste pola sprawdzane są co do formatu.
        /// </summary>
        public byte[] CheckValidation()
        {
            byte[] result = new byte[4];
            if (new[] { NIP, Firma, ImieNazwisko, Email, Telefon }.Any(string.IsNullOrWhiteSpace))
                result[0] = 1;
            if (!string.IsNullOrWhiteSpace(Email) && !Regex.IsMatch(Email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                result[1] = 1;
            if (!string.IsNullOrWhiteSpace(NIP) && !IsNipValid(NIP))
                result[2] = 1;
            if (!string.IsNullOrWhiteSpace(Telefon) && !Regex.IsMatch(Regex.Replace(Telefon, @"[\s\-()]", ""), @"^\+?[0-9]{9,15}$"))
                result[3] = 1;
            return result;
        }

        // NIP: 10 cyfr (myślniki i spacje pomijane), cyfra kontrolna = suma ważona mod 11.
        private static bool IsNipValid(string nip)
        {
            string digits = Regex.Replace(nip, @"[\s\-]", "");
            if (!Regex.IsMatch(digits, @"^[0-9]{10}$"))
                return false;
            int[] weights = { 6, 5, 7, 2, 3, 4, 5, 6, 7 };
            int sum = weights.Select((w, i) => w * (digits[i] - '0')).Sum();
            return sum % 11 == digits[9] - '0';
        }
    }
}
