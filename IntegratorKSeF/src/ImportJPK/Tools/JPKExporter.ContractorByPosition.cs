/*
 * Looks up a contractor by position through Syncro and copies the current record's fields into a
 * new Kontrahent, or returns an empty Kontrahent when the lookup fails.
 */
using ImportJPK.DataModels.Dokumenty_JPK;

namespace ImportJPK.Tools
{
    public partial class JPKExporter
    {
        public Kontrahent GetKontrahentByPozycja(string Pozycja)
        {
            // Only a result of 0 counts as found; then the record's fields are read from
            // Syncro.Value.
            int wynik = Syncro.GetRecByPoz(Pozycja);
            if (wynik == 0)
            {
                // int.Parse throws if the stored position is not an integer string.
                string pozycja = Syncro.Value["pozycja"].ToString();
                return new Kontrahent()
                {
                    Pozycja = int.Parse(pozycja),
                    Kod = Syncro.Value["skrot"],
                    Nazwa = Syncro.Value["nazwa"],
                    Miejscowosc = Syncro.Value["miejscowosc"],
                    Adres = Syncro.Value["ulica"],
                    KodPocztowy = Syncro.Value["kodPocztowy"],
                    NIP = Syncro.Value["nip"],
                    Kraj = Syncro.Value["kodKraju"]

                };
            }
            else
                return new Kontrahent();
        }
    }
}
