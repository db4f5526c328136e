/*
 * Copies one database row into three strings, reading the reader's nazwa, nip and numerKsef
 * columns and turning each into text with ToString.
 */
using System.Data.SqlClient;

namespace IntegratorKSeF.DataModels.Dokumenty_JPK.Faktury
{
    public class FakDupShortcut
    {
        public string FakShortCut { get; set; }
        public string FakNip { get; set; }
        public string FakNumerKsef { get; set; }

        public FakDupShortcut(SqlDataReader reader)
        {
            FakShortCut = reader["nazwa"].ToString();
            FakNip = reader["nip"].ToString();
            FakNumerKsef = reader["numerKsef"].ToString();
        }
    }
}
