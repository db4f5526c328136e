namespace ImportJPK.DataModels.User
{
    /// <summary>
    /// Licencja Symfonii firmy; jej numer musi się zgadzać z LicSymf licencji programu.
    /// </summary>
    public class Licence
    {
        public string Nr { get; set; }
    }
}
