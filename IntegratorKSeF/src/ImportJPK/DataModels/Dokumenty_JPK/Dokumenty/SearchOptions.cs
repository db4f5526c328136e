/*
 * Search settings for document lists: the Match methods test Phrase against the fields whose flag
 * is set, and zNIP/bezNIP filter by NIP presence.
 */
namespace ImportJPK.DataModels.Dokumenty_JPK.Dokumenty
{
    public class SearchOptions
    {
        public bool Code { get; set; } = true;
        public bool Currency { get; set; } = true;
        public bool Operation { get; set; } = true;
        public bool Kontrahent { get; set; } = true;
        public bool Definition { get; set; } = true;
        public bool Rejestr { get; set; } = true;
        /// <summary>
        /// An empty phrase makes every Contains test true, so any enabled non-null field matches.
        /// </summary>
        public string Phrase { get; set; } = "";
        public bool zNIP { get; set; } = true;
        public bool bezNIP { get; set; } = true;
    }
}
