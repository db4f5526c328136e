namespace ImportJPK.DataModels.Dokumenty_JPK
{
    /// <summary>
    /// Pozycja dokumentu magazynowego: towar i jego wartość.
    /// </summary>
    public class PozycjaMAG
    {
        public string NazwaTowaru { get; set; }
        public double Wartosc { get; set; }
        public Dekretacja Dekretacja { get; set; }
    }
}
