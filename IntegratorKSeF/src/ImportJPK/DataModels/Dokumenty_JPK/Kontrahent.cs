using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ImportJPK.DataModels.Dokumenty_JPK
{
    /// <summary>
    /// Kontrahent dokumentu (nabywca albo sprzedawca) i jego powiązanie z kartoteką Symfonii.
    /// Pozycja -1 oznacza, że pozycja w kartotece nie jest jeszcze znana.
    /// </summary>
    public class Kontrahent
    {
        public enum IsNewKontrahentStatus
        {
            Istniejacy,
            Nowy
        }

        public string NIP { get; set; } = "";
        public string Kraj { get; set; } = "";
        // Nazwa kontrahenta z dokumentu.
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        public string Adres { get; set; }
        public string Ulica { get; set; }
        public string Miejscowosc { get; set; } = "";
        public string KodPocztowy { get; set; }

        private string symfoniaKod;
        /// <summary>
        /// Skrót kontrahenta w Symfonii; dopóki nie ustawiony, jest nim Kod.
        /// </summary>
        public string SymfoniaKod
        {
            get { return symfoniaKod ?? Kod; }
            set { symfoniaKod = value; }
        }

        public int Pozycja { get; set; } = -1;
        public IsNewKontrahentStatus IsNewKontrahent { get; set; } = IsNewKontrahentStatus.Nowy;

        public Kontrahent()
        {
        }

        /// <summary>
        /// Dane z faktury: dwie linie adresu, nazwa, kod kraju i NIP (brak NIP-u to "").
        /// </summary>
        public Kontrahent(string adresL1, string adresL2, string nazwa, string kraj, string nip)
        {
            Adres = string.IsNullOrEmpty(adresL2) ? adresL1 : adresL1 + ", " + adresL2;
            Kod = nazwa;
            Nazwa = nazwa;
            Kraj = kraj ?? "";
            NIP = nip ?? "";
            SplitAddress();
        }

        /// <summary>
        /// Kontrahent zagraniczny: kraj podany i inny niż PL.
        /// </summary>
        public bool CheckZagr()
        {
            return !string.IsNullOrEmpty(Kraj) && Kraj.ToUpper() != "PL";
        }

        /// <summary>
        /// Dzieli Adres na ulicę, kod pocztowy i miejscowość, np. "ul. Długa 1, 00-950 Warszawa".
        /// Bez kodu pocztowego w postaci 00-000 cały adres jest ulicą.
        /// </summary>
        public void SplitAddress()
        {
            string adres = Adres ?? "";
            Match match = Regex.Match(adres, @"(\d{2}-\d{3})\s*(.*)$");
            if (match.Success)
            {
                Ulica = adres.Substring(0, match.Index).Trim().TrimEnd(',').Trim();
                KodPocztowy = match.Groups[1].Value;
                Miejscowosc = match.Groups[2].Value.Trim();
            }
            else
            {
                Ulica = adres;
            }
        }

        /// <summary>
        /// Ten sam kontrahent co w pliku kontrahentów: zgodne NIP, skrót Symfonii i miejscowość.
        /// </summary>
        public bool Equals(Kontrahent kontrahent)
        {
            return kontrahent != null && NIP == kontrahent.NIP && SymfoniaKod == kontrahent.SymfoniaKod
                && Miejscowosc == kontrahent.Miejscowosc;
        }

        public override string ToString()
        {
            return Kod;
        }

        public XElement ToXElement()
        {
            return new XElement("Kontrahent",
                new XAttribute("nip", NIP ?? ""),
                new XAttribute("kod", SymfoniaKod ?? ""),
                new XAttribute("miejscowosc", Miejscowosc ?? ""),
                new XAttribute("pozycja", Pozycja),
                new XAttribute("nazwa", Nazwa ?? ""),
                new XAttribute("ulica", Ulica ?? ""),
                new XAttribute("kodPocztowy", KodPocztowy ?? ""),
                new XAttribute("kraj", Kraj ?? ""));
        }

        public static Kontrahent FromXElement(XElement node)
        {
            return new Kontrahent
            {
                NIP = node.Attribute("nip")?.Value ?? "",
                Kod = node.Attribute("kod")?.Value ?? "",
                Miejscowosc = node.Attribute("miejscowosc")?.Value ?? "",
                Pozycja = (int?)node.Attribute("pozycja") ?? -1,
                Nazwa = node.Attribute("nazwa")?.Value ?? "",
                Ulica = node.Attribute("ulica")?.Value ?? "",
                KodPocztowy = node.Attribute("kodPocztowy")?.Value ?? "",
                Kraj = node.Attribute("kraj")?.Value ?? ""
            };
        }
    }
}
