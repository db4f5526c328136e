using System.Collections.Generic;
using ImportJPK.DataModels.KSeF;
using ImportJPK.Tools;

namespace ImportJPK.Views.Helpers
{
    public static class FakturaFilter
    {
        /// <summary>
        /// Faktury, w których fraza występuje (bez względu na wielkość liter) w numerze faktury,
        /// numerze KSeF, nazwie lub NIP-ie kontrahenta, walucie, definicji dokumentu albo
        /// rejestrze. Pusta fraza zostawia wszystkie.
        /// </summary>
        public static List<Faktura> FilterByPhrase(this List<Faktura> faktury, string phrase)
        {
            return faktury.FindAll(f =>
                f.Fa?.P_2.Match(phrase) == true ||
                f.NrKsef.Match(phrase) ||
                f.Kontrahent?.Kod.Match(phrase) == true ||
                f.Kontrahent?.NIP.Match(phrase) == true ||
                f.Waluta.Match(phrase) ||
                f.Definition?.Shortcut.Match(phrase) == true ||
                f.Rejestr?.Name.Match(phrase) == true);
        }
    }
}
