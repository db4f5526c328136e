/*
 * Data shapes exchanged with the KSeF API: session-init and authentication responses with their
 * tokens and context, the context identifier, invoice query criteria, the challenge request body
 * and XML namespace constants. Property names are lowercase so they match the JSON field names
 * used when these objects are serialized and deserialized with Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.WindowsRuntime;

namespace ImportJPK.DataModels.KSeF
{
    public class InitTokenClass
    {
        public DateTime timestamp { get; set; }
        public string referenceNumber { get; set; }
        public SessionToken sessionToken { get; set; }
    }
    /// <summary>
    /// Pairs a reference number with an authentication token whose validUntil marks its expiry.
    /// </summary>
    public class InitTokenClass2
    {
        public string referenceNumber { get; set; }
        public AuthenticationToken authenticationToken { get; set; }
    }
    public class SessionToken
    {
        public string token { get; set; }
        public Context context { get; set; }
    }
    public class AuthenticationToken
    {
        public string token { get; set; }
        public DateTime validUntil { get; set; }
    }
    public class Context
    {
        public ContextIdentifier contextIdentifier { get; set; }
        public ContextName contextName { get; set; }
        public List<CredentialsRoleList> credentialsRoleList { get; set; }
    }

    public class ContextIdentifier
    {
        public string type { get; set; }
        public string identifier { get; set; }
    }

    public class CredentialsRoleList
    {
        public string type { get; set; }
        public string roleType { get; set; }
        public string roleDescription { get; set; }
        public DateTime startTimestamp { get; set; }
    }

    public class ContextName
    {
        public string type { get; set; }
        /// <summary>
        /// Typed as object so the field deserializes whatever JSON value arrives, including null.
        /// </summary>
        public object tradeName { get; set; }
        public string fullName { get; set; }
    }

    class QueryCriteria
    {
        public string subjectType { get; set; }
        public string type { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the time-zone offset when the range bounds are serialized.
        /// </summary>
        public DateTimeOffset acquisitionTimestampThresholdFrom { get; set; }
        public DateTimeOffset acquisitionTimestampThresholdTo { get; set; }
    }

    class FactureRequestClass
    {
        public QueryCriteria queryCriteria { get; set; }
    }

    /// <summary>
    /// NS2 and NS_TYPES hold the same namespace value.
    /// </summary>
    class XmlNameSpaces
    {
        public static string NS = "http://ksef.mf.gov.pl/schema/gtw/svc/batch/init/request/2021/10/01/0001";
        public static string NS2 = "http://ksef.mf.gov.pl/schema/gtw/svc/types/2021/10/01/0001";
        public static string NS3 = "http://ksef.mf.gov.pl/schema/gtw/svc/online/auth/request/2021/10/01/0001";
        public static string NS_XSI = "http://www.w3.org/2001/XMLSchema-instance";
        public static string NS_TYPES = "http://ksef.mf.gov.pl/schema/gtw/svc/types/2021/10/01/0001";
        public static string NS_BATCH = "http://ksef.mf.gov.pl/schema/gtw/svc/batch/types/2021/10/01/0001";
    }

    /// <summary>
    /// Body sent by GenerateChallenge, carrying only the context identifier.
    /// </summary>
    class ChallengeRequest
    {
        public ContextIdentifier contextIdentifier { get; set; }
    }
}
