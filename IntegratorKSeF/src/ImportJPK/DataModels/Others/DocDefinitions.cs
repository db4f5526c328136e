using System.Collections.Generic;

namespace ImportJPK.DataModels.Others
{
    /// <summary>
    /// Definicje dokumentów jednego roku obrotowego.
    /// </summary>
    public class DocDefinitions
    {
        public Year Year { get; set; }
        public List<DefinicjaDokumentu> Definitions { get; set; } = new List<DefinicjaDokumentu>();

        /// <summary>
        /// Zwraca null, gdy w roku nie ma definicji o tym skrócie.
        /// </summary>
        public DefinicjaDokumentu GetDefByName(string shortcut)
        {
            return Definitions.Find(d => d.Shortcut == shortcut);
        }
    }
}
