// Stand-in for Encoder, the licence-file reader of the licence library (not served here). A
// licence file is readable only with the maker's key; no key exists here and none may be made,
// so no file ever loads and no valid licence is ever found.
using System;
using MonitorLicencji.Models;

namespace ImportJPK.Tools
{
    public static class Encoder
    {
        /// <summary>
        /// Licencja zapisana w przechowywaczu. Bez klucza nie da się jej odczytać: zawsze wyjątek.
        /// </summary>
        public static Licence GetEncryptedData()
        {
            throw new InvalidOperationException("Brak ważnej licencji w pliku licencji.");
        }

        /// <summary>
        /// Wczytuje plik licencji (*.lic). Bez klucza żaden plik nie jest ważny: zawsze false.
        /// </summary>
        public static bool LoadLicenceFile(string path)
        {
            return false;
        }

        /// <summary>
        /// Zapisuje licencję w przechowywaczu. Zaszyfrować ją można tylko kluczem, którego tu nie ma:
        /// zawsze wyjątek.
        /// </summary>
        public static void SaveEncryptedData(Licence licence)
        {
            throw new InvalidOperationException("Nie można zapisać licencji w pliku licencji.");
        }
    }
}
