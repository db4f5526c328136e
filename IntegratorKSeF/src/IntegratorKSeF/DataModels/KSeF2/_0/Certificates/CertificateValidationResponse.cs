/*
 * Plain data holder for a validation result: a start date, an authentication method name, and a
 * nested Status with a numeric code and a description.
 */
using System;
namespace IntegratorKSeF.DataModels.KSeF2._0.Certificates
{
    public class CertificateValidationResponse
    {
        public DateTime startDate { get; set; }
        public string authenticationMethod { get; set; }
        public Status status { get; set; }
    }
    public class Status
    {
        public int code { get; set; }
        public string description { get; set; }
    }

}
