namespace ImportJPK.Tools
{
    /// <summary>
    /// Komunikat zwrócony przez Symfonię przy zapisie dokumentu. Level: 0 i 1 to ostrzeżenia,
    /// 2 to błąd.
    /// </summary>
    public class SymfoniaError
    {
        public string Description { get; set; }
        public int Level { get; set; }

        public SymfoniaError(string description, int level)
        {
            Description = description;
            Level = level;
        }
    }
}
