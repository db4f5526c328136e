/*
 * Shapes for a session listing: SessionInfo holds a continuationToken string and a list of Item
 * entries, each recording one session's reference number, start, authentication method, status and
 * token-redemption details.
 */
using IntegratorKSeF.DataModels;
using System;
using System.Collections.Generic;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public class Item
    {
        public string referenceNumber { get; set; }
        public bool isCurrent { get; set; }
        public DateTime startDate { get; set; }
        public string authenticationMethod { get; set; }
        public Status status { get; set; }
        public bool isTokenRedeemed { get; set; }
        public DateTime refreshTokenValidUntil { get; set; }
    }
    public class SessionInfo
    {
        public string continuationToken { get; set; }
        public List<Item> items { get; set; }
    }
}
