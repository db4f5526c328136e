namespace ImportJPK.DataModels.Others
{
    /// <summary>
    /// Definicja (typ) dokumentu księgowego z bazy Symfonii, np. "FVS".
    /// </summary>
    public class DefinicjaDokumentu
    {
        public int ID { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Shortcut;
        }
    }
}
