/*
 * Holds nazwa_firmy, nip, krs, regon and address fields, plus a nested Ksef block with
 * company_name, nip, ksef_token and env strings. Properties keep their lowercase underscore names
 * as written, with no name attributes. lokal is typed object, so it accepts any value.
 */
using System.Text.Json.Serialization;

namespace IntegratorKSeF.DataModels.AkceptujFakturyFtp.Models
{
    internal class FirmaJson
    {
        public string nazwa_firmy { get; set; }
        public string nip { get; set; }
        public string krs { get; set; }
        public string regon { get; set; }
        public string kod_pocztowy { get; set; }
        public string miejscowosc { get; set; }
        public string ulica { get; set; }
        public string dom { get; set; }
        public object lokal { get; set; }
        public string email { get; set; }
        public Ksef ksef { get; set; }
    }
    public class Ksef
    {
        public string company_name { get; set; }
        public string nip { get; set; }
        public string ksef_token { get; set; }
        public string env { get; set; }
    }
}
