/*
 * Models one row of the MySQL licence_extensions table and builds SQL text for it. An instance
 * comes either from a reader row or from a licence id alone. The query methods then put LicId
 * straight into UPDATE, INSERT and count statements and return them as strings for the caller to
 * run.
 */
using System;
using System.Linq;
using System.Text;
using ImportJPK.DataModels.User;
using MySql.Data.MySqlClient;

namespace IntegratorKSeF.DataModels.MonitorLicencji
{
    class LicenceExtension
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public bool IsExtended { get; set; }
        string connString;

        public int LicId { get; set; }

        /// <summary>
        /// The reader must expose id, isExtended, dateExtension and licId; Convert throws on a
        /// DBNull in any of them.
        /// </summary>
        public LicenceExtension(MySqlDataReader reader)
        {
            Id = Convert.ToInt32(reader["id"]);

            IsExtended = Convert.ToBoolean(reader["isExtended"]);

            Date = Convert.ToDateTime(reader["dateExtension"]);

            LicId = Convert.ToInt32(reader["licId"]);
            
        }
        /// <summary>
        /// Only LicId is set, so Id stays 0, Date stays DateTime.MinValue and IsExtended stays
        /// false.
        /// </summary>
        public LicenceExtension(int licId)
        {
            this.LicId = licId;
        }
        /// <summary>
        /// Updates only the newest extension row for this licence, ordered by id, and stamps it
        /// with local time.
        /// </summary>
        public string UpdateSQLquery(bool isExtended)
        {
                
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE licence_extensions SET ");
            sb.Append($"isExtended = {(isExtended ? 1 : 0)}, ");
            // Example: 5 March 2024 14:07:09 is written as '2024-03-05 14:07:09'.
            sb.Append($"dateExtension = '{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}' ");
            sb.Append($"where licId = {LicId} order by id desc limit 1");
            return sb.ToString();
            
        }
        /// <summary>
        /// dateExtension is not set here, so it takes the column default.
        /// </summary>
        public string InsertSQLquery(bool isExtened)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO licence_extensions(isExtended, licId) VALUES (");
            sb.Append($"{(isExtened ? 1 : 0)}, {LicId})"); 
            return sb.ToString();
        }

        public string ExistQuery()
        {
            StringBuilder sb = new StringBuilder();
            // Counts this licence's rows dated no earlier than one year and 45 days before now: a
            // row stamped a year and 40 days ago counts, one stamped a year and 50 days ago does
            // not.
            sb.Append($"Select count(*) from licence_extensions where licId={LicId} AND dateExtension >= DATE_SUB(DATE_SUB(NOW(), INTERVAL 1 YEAR), INTERVAL 45 DAY);");
            return sb.ToString();
        }
    }
}
