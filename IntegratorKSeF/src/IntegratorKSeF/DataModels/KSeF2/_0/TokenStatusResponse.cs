/*
 * Carries a token's status: start date, authentication method, whether it was redeemed, and a
 * numeric status code with its description.
 */
using System;

namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public class TokenStatusResponse
    {
        public DateTime startDate { get; set; }
        public string authenticationMethod { get; set; }
        public Status status { get; set; }
        public bool isTokenRedeemed { get; set; }
    }

    public class Status
    {
        public int code { get; set; }
        public string description { get; set; }
    }
}
