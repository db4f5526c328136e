// Stand-in for MonitorLicencji.Models.LicenseDatabase, the client of the maker's licence server
// (a MySQL database that cannot be had). It always refuses: there is no server to reach, so it
// never returns a licence or a function list.
using System;
using System.Collections.Generic;

namespace MonitorLicencji.Models
{
    public class LicenseDatabase
    {
        private const string Refusal = "Brak połączenia z serwerem licencji.";

        public void OpenConnection()
        {
            throw new InvalidOperationException(Refusal);
        }

        public Licence GetLicence(string licSymf)
        {
            throw new InvalidOperationException(Refusal);
        }

        public List<FunctionItem> GetAllFunctions(string licNr)
        {
            throw new InvalidOperationException(Refusal);
        }
    }
}
