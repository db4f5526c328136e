/*
 * Finds SQL Server instances on the network, lists the databases on one instance, and reads the
 * company name, company short name and user login names from a chosen database. Every per-server
 * method builds its own connection string from the server, an optional database and an
 * SQLAuthorization, opens a new connection and loads the result into a DataTable. Every method
 * catches all exceptions: the list methods then return null, and the company lookups return an
 * empty string. Callers therefore have to check for those values. GetServers also publishes its
 * list through TempData.Servers.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using ImportJPK.DataModels;
using ImportJPK.DataModels.User;

namespace ImportJPK.Tools
{
    public static class SQLHandler
    {
        /// <summary>
        /// Gets servers available at network
        /// </summary>
        /// <returns>List with servers</returns>
        public static List<string> GetServers()
        {
            // The shared list is replaced before enumeration starts. If enumeration fails,
            // TempData.Servers is left empty or partly filled while the method returns null.
            TempData.Servers = new();
            try
            {
                foreach (DataRow row in SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
                {
                    // A default instance has an empty InstanceName and is listed as "ServerName" alone.
                    string instance = row["InstanceName"].ToString();
                    // For example, ServerName "HOST" with InstanceName "INST" gives "HOST\INST",
                    // and with an empty InstanceName it gives just "HOST".
                    TempData.Servers.Add(row["ServerName"].ToString() + (instance != "" ? "\\" + instance : ""));
                }
            }
            catch
            {
                return null;
            }
           
            return TempData.Servers;
        }
        /// <summary>
        /// Gets databases for selected server
        /// </summary>
        /// <returns>List of databases</returns>
        public static List<string> GetDatabases(string server, SQLAuthorization autho)
        {
            List<string> databases = new();
            // No InitialCatalog is set, so the login connects to its default database. GetSchema
            // still lists databases across the whole server.
            var connectionStringbuilder = new SqlConnectionStringBuilder
            {
                DataSource = server,
                IntegratedSecurity = autho.SQLAuth is true ? false : true,

            };
            // Any SQLAuth value other than true keeps Windows integrated security, and no
            // credentials are added. When SQLAuth is true, integrated security is turned off and
            // the user name and password go into the connection string.
            if (autho.SQLAuth is true)
            {
                connectionStringbuilder.UserID = autho.UserName;
                connectionStringbuilder.Password = autho.Pass;
            }
            
            var connectionString = connectionStringbuilder.ToString();

            try
            {
                using SqlConnection sqlConnection = new SqlConnection(connectionString);
                sqlConnection.Open();
                // The "Databases" schema collection returns one row per database that the login
                // can see, with the name in the "database_name" column.
                DataTable dataTable = sqlConnection.GetSchema("Databases");
                // Closing the connection here is harmless because the DataTable is already filled.
                // The loop below only reads memory.
                sqlConnection.Close();

                foreach (DataRow row in dataTable.Rows)
                {
                    databases.Add(row["database_name"].ToString());
                }
            }
            catch
            {
                return null;
            }

            return databases;
        }
        /// <summary>
        /// Gets company name from selected database
        /// </summary>
        public static string GetCompanyName(string server, string database, SQLAuthorization autho)
        {
            var connectionStringbuilder = new SqlConnectionStringBuilder
            {
                DataSource = server,
                InitialCatalog = database, 
                IntegratedSecurity = autho.SQLAuth is true ? false : true,

            };
            if (autho.SQLAuth is true)
            {
                connectionStringbuilder.UserID = autho.UserName;
                connectionStringbuilder.Password = autho.Pass;
            }

            var connectionString = connectionStringbuilder.ToString();
            // Only the first row's first column is used. If the table has no rows, Rows[0] throws,
            // and the catch turns that into an empty string, the same as a connection or login
            // failure.
            string sql = "SELECT Name FROM SSCommon.STCompanyData";
            try
            {
                using SqlConnection sqlConnection = new SqlConnection(connectionString);


                sqlConnection.Open();
                DataTable data = new();
                SqlDataAdapter da = new(sql, sqlConnection);
                da.Fill(data);
                // A DBNull value becomes an empty string through ToString, so a null Name cannot
                // be told apart from a failure.
                string name = data.Rows[0][0].ToString();
                sqlConnection.Close();
                return name;

            }
            catch
            {
                return "";
            }


        }

        /// <summary>
        /// Does the same as GetCompanyName, using the same connection setup and empty-string
        /// fallback, but reads the ShortName column.
        /// </summary>
        public static string GetCompanyShortcut(string server, string database, SQLAuthorization autho)
        {
            var connectionStringbuilder = new SqlConnectionStringBuilder
            {
                DataSource = server,
                InitialCatalog = database,
                IntegratedSecurity = autho.SQLAuth is true ? false : true,

            };
            if (autho.SQLAuth is true)
            {
                connectionStringbuilder.UserID = autho.UserName;
                connectionStringbuilder.Password = autho.Pass;
            }

            var connectionString = connectionStringbuilder.ToString();
            string sql = "SELECT ShortName FROM SSCommon.STCompanyData";
            try
            {
                using SqlConnection sqlConnection = new SqlConnection(connectionString);


                sqlConnection.Open();
                DataTable data = new();
                SqlDataAdapter da = new(sql, sqlConnection);
                da.Fill(data);
                string name = data.Rows[0][0].ToString();
                sqlConnection.Close();
                return name;

            }
            catch
            {
                return "";
            }


        }

        public static List<string> GetUsers(string server, string database, SQLAuthorization autho)
        {
            
            List<string> users = new();
            var connectionStringbuilder = new SqlConnectionStringBuilder
            {
                DataSource = server,
                InitialCatalog = database,
                IntegratedSecurity = autho.SQLAuth is true ? false : true,

            };
            if (autho.SQLAuth is true)
            {
                connectionStringbuilder.UserID = autho.UserName;
                connectionStringbuilder.Password = autho.Pass;
            }

            var connectionString = connectionStringbuilder.ToString();

            // Each row of SSCommon.STUsers adds one entry in table order, and duplicates are kept.
            string sql = "SELECT LoginName FROM SSCommon.STUsers";
            try
            {
                using SqlConnection sqlConnection = new SqlConnection(connectionString);


                sqlConnection.Open();
                DataTable data = new();
                SqlDataAdapter da = new(sql, sqlConnection);
                da.Fill(data);
                
                sqlConnection.Close();
                
                foreach (DataRow row in data.Rows)
                {
                    users.Add(row[0].ToString());
                }
                
                // A table with no rows gives an empty list rather than null, so null means only
                // that the connection or query failed.
                return users;

            }
            catch
            {
                // Null signals any failure, such as an unreachable server, bad credentials or a
                // missing table.
                return null;
            }


        }

        


    }
}
