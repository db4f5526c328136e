/*
 * Holds a usage limit, a licence string and an end date, and converts them to and from JSON with
 * System.Text.Json, whose defaults match keys case-sensitively to the property names Limit,
 * Licence and EndDate.
 */
using System;
using System.Text.Json;

namespace ImportJPK.DataModels.User
{
    public class EncryptedData
    {
        public int Limit { get; set; }
        public string Licence { get; set; }
        public DateTime EndDate { get; set; }

        public static EncryptedData GetTestLicence()
        {
            return new EncryptedData()
            {
                Limit = 25,
                Licence = "testowa",
                EndDate = new DateTime(2099, 12, 31),
            };
        }

        public string GetJSONString()
        {
            return JsonSerializer.Serialize(this);
        }

        public static EncryptedData GetDataFromJSON(string JSONstring)
        {
            return JsonSerializer.Deserialize(JSONstring, typeof(EncryptedData)) as EncryptedData;
        }
    }
}
