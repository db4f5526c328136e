namespace ImportJPK.DataModels.User
{
    /// <summary>
    /// Sposób logowania do serwera SQL: bez SQLAuth logowanie kontem Windows.
    /// </summary>
    public class SQLAuthorization
    {
        public bool SQLAuth { get; set; }
        public string UserName { get; set; }
        public string Pass { get; set; }

        public SQLAuthorization() { }

        public SQLAuthorization(string userName, string pass)
        {
            SQLAuth = true;
            UserName = userName;
            Pass = pass;
        }
    }
}
