/*
 * Connects to a company's SQL database described by Company and reads that company's data into
 * this user. The first successful ConnectionCheck calls Load, which reads the tax ID, the licence
 * number, the fiscal years, the VAT registers and the document definitions grouped by year. A null
 * NIP marks a user whose data is not loaded: Load sets it last and LogOut clears it, so the next
 * ConnectionCheck loads the data again. Every query uses the string from GetConnectionString.
 */
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ImportJPK.DataModels.User
{
    /// <summary>
    /// Użytkownik zalogowany do firmy z companies.xml. NIP, licencja Symfonii, lata obrotowe,
    /// rejestry VAT i definicje dokumentów są czytane z bazy SQL firmy.
    /// </summary>
    public class FKUser
    {
        public Company Company { get; set; }
        public string NIP { get; private set; }
        public FKUserData Data { get; private set; }
        private Licence licence;

        public FKUser(Company company)
        {
            Company = company;
        }

        private string GetConnectionString()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = Company.Server ?? "";
            builder.InitialCatalog = Company.Database ?? "";
            // Without SQL authentication the connection uses the Windows account and ignores the
            // user name and password.
            if (!Company.SQLAutho.SQLAuth)
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = Company.SQLAutho.UserName ?? "";
                builder.Password = Company.SQLAutho.Pass ?? "";
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// Sprawdza połączenie z bazą firmy. Przy pierwszym udanym połączeniu wczytuje dane firmy;
        /// każdy błąd (serwer, logowanie, brak tabel) daje false.
        /// </summary>
        public bool ConnectionCheck()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GetConnectionString()))
                {
                    conn.Open();
                    // Later checks only test the connection and keep the data already loaded.
                    if (NIP == null) Load(conn);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Any failure here, such as a missing table or an empty STCompanyData, throws to
        /// ConnectionCheck, which returns false and leaves NIP null. Dashes are stripped from the
        /// tax ID, so "123-456-78-90" becomes "1234567890".
        /// </summary>
        private void Load(SqlConnection conn)
        {
            DataTable company = Query(conn, "SELECT NIP, LicenceNumber FROM SSCommon.STCompanyData");
            var years = Query(conn, "SELECT id, rok FROM FK.lata").Rows.Cast<DataRow>()
                .Select(r => new Year { ID = Convert.ToInt32(r[0]), Value = r[1].ToString() }).ToList();
            var rejestry = Query(conn, "SELECT id, nazwa, stawka FROM FK.rejestry").Rows.Cast<DataRow>()
                .Select(r => new Rejestr(Convert.ToInt32(r[0]), r[1].ToString(), Convert.ToInt32(r[2]))).ToList();
            DataTable defs = Query(conn, "SELECT id, skrot, nazwa, rokId FROM FK.dokdef");
            // Definitions are matched to years by rokId. A row with rokId 3 goes only to the year
            // whose ID is 3, a row whose rokId matches no year is left out, and a year with no
            // definitions gets an empty list.
            var definicje = years.Select(y => new DocDefinitions
            {
                Year = y,
                Definitions = defs.Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r[3]) == y.ID)
                    .Select(r => new DefinicjaDokumentu { ID = Convert.ToInt32(r[0]), Shortcut = r[1].ToString(), Name = r[2].ToString() }).ToList()
            }).ToList();

            Data = new FKUserData(years, rejestry, definicje);
            // Only the first row of STCompanyData is used.
            licence = new Licence { Nr = company.Rows[0][1].ToString() };
            // NIP na końcu: dopiero komplet danych oznacza zalogowanie.
            NIP = company.Rows[0][0].ToString().Replace("-", "");
        }

        private static DataTable Query(SqlConnection conn, string sql)
        {
            DataTable data = new DataTable();
            new SqlDataAdapter(sql, conn).Fill(data);
            return data;
        }

        /// <summary>
        /// Baza Symfonii, na której JPKExporter otwiera komponenty COM (Syncro.Open, DK.Open):
        /// parametry połączenia z bazą firmy.
        /// </summary>
        public dynamic GetDBSYM()
        {
            // Returns the same connection string that this class uses for its own queries.
            return GetConnectionString();
        }

        public Licence GetLicence()
        {
            return licence;
        }

        public void LogOut()
        {
            NIP = null;
            Data = null;
            licence = null;
        }

        /// <summary>
        /// Kartoteka kontrahentów Symfonii z bazy firmy: pozycja, skrót (Kod), nazwa, NIP i adres.
        /// </summary>
        public List<Dokumenty_JPK.Kontrahent> GetKontrahenci()
        {
            using (SqlConnection conn = new SqlConnection(GetConnectionString()))
            {
                // The connection is never opened here, because SqlDataAdapter.Fill opens a closed
                // connection and closes it again when it is done.
                return Query(conn, "SELECT pozycja, skrot, nazwa, nip, miejscowosc, ulica, kodPocztowy FROM FK.kontrahenci").Rows.Cast<DataRow>()
                    .Select(r => new Dokumenty_JPK.Kontrahent { Pozycja = Convert.ToInt32(r[0]), Kod = r[1].ToString(), Nazwa = r[2].ToString(), NIP = r[3].ToString(), Miejscowosc = r[4].ToString(), Ulica = r[5].ToString(), KodPocztowy = r[6].ToString() }).ToList();
            }
        }
    }
}
