/*
 * Reads from the company SQL Server database described by an FKUser, limited to one year ID given
 * at construction. GetConnectionString rebuilds the connection details on every call, and each
 * public method opens its own short-lived connection. ConnectionPossible only checks that a
 * connection opens. GetFakDupShortcuts returns the name, NIP and KSeF number combinations for that
 * year.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using IntegratorKSeF.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.User;
using ImportJPK.Windows;
using System.Security.Cryptography.X509Certificates;

namespace IntegratorKSeF.DataModels.Others
{
    class DatabaseServiceSQL  // baza SQL FIREMOWA
    {
        private readonly FKUser user;
        private readonly int selectedYearId;
        public DatabaseServiceSQL(FKUser user, int selectedYearId)
        {
            this.user = user;
            this.selectedYearId = selectedYearId;
        }

        private string GetConnectionString()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = user.Company.Server ?? "";
            builder.InitialCatalog = user.Company.Database ?? "";

            // When SQL authentication is off, Windows integrated security is used and the stored
            // user name and password are ignored. A null server, database or credential becomes an
            // empty string.
            if (!user.Company.SQLAutho.SQLAuth)
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = user.Company.SQLAutho.UserName ?? "";
                builder.Password = user.Company.SQLAutho.Pass ?? "";
            }

            return builder.ConnectionString;
        }

        /// <summary>
        /// Opens and closes a throwaway connection. Any exception, from a malformed connection
        /// string to an unreachable server, is reported as false.
        /// </summary>
        public bool ConnectionPossible()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GetConnectionString()))
                {
                    conn.Open();
                    conn.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public List<FakDupShortcut> GetFakDupShortcuts()
        {
            List<FakDupShortcut> fakDupShortcuts = new List<FakDupShortcut>();

            try
            {
            
                // GROUP BY over all three selected columns returns each distinct name, NIP and
                // KSeF number combination once. Rows with zrodlo equal to 2 are left out, and the
                // year is passed as a parameter.
                string query =
        @"
              SELECT nazwa, nip, numerKsef
                FROM [FK].[dokumenty]
                where fk.dokumenty.zrodlo != 2 and fk.dokumenty.rokid = @rokId 
                group by nazwa, nip, numerKsef";
                using (SqlConnection conn = new SqlConnection(GetConnectionString()))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(query, conn);
                    cmd.Parameters.AddWithValue("@rokId", selectedYearId);

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            FakDupShortcut fakDupShortcut = new FakDupShortcut(reader);
                            fakDupShortcuts.Add(fakDupShortcut);
                        }
                    }

                    conn.Close();
                }
            }
            catch (Exception e)
            {
                // On failure the user sees a message and the method returns the rows read before
                // the error, so the list can be partial or empty.
                MessageWindow.Show("Błąd podczas pobierania duplikatów: " + e.Message);
                return fakDupShortcuts;
            }
            return fakDupShortcuts;
        }
    }
}
