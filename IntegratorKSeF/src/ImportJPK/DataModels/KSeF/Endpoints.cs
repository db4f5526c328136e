/*
 * Holds the relative request paths for two generations of the KSeF online API: Endpoints holds the
 * /api/online paths and Endpointsv2 the /v2 paths. Callers pass these paths to HttpRequest.Create
 * and append path segments such as reference numbers themselves. The fields are public static and
 * not readonly, so any code can reassign them for the whole process.
 */
namespace ImportJPK.DataModels.KSeF
{
    /// <summary>
    /// statyczna klasa przechowywujaca stałe endpointy
    /// </summary>
    internal static class Endpoints
    {
        public static string ChallengeEndpoint = @"/api/online/Session/AuthorisationChallenge";
        public static string InitTokenEndpoint = @"/api/online/Session/InitToken";
        /// <summary>
        /// The query paths carry no identifier. FactureInitializer completes the Async Status and
        /// Fetch paths with "/" and reference numbers.
        /// </summary>
        public static string FactureGetEndpoint = @"/api/online/Query/Invoice/Sync";
        public static string DetailOfFactureEndpoint = @"/api/online/Invoice/Get";
        public static string FactureGetAsyncEndpoint = @"/api/online/Query/Invoice/Async/Init";
        public static string FactureAsyncStatusEndpoint = @"/api/online/Query/Invoice/Async/Status";


        public static string FactureAsyncFetch = @"/api/online/Query/Invoice/Async/Fetch";
        public static string SessionAsyncStatus = @"/api/online/Session/Status";


    }
    /// <summary>
    /// Counterpart of Endpoints for the /v2 API. FactureInitializer appends an escaped reference
    /// number to GetInvoiceExport to read an export's status.
    /// </summary>
    internal static class Endpointsv2
    {
        /// <summary>
        /// Paths of the v2 API. All paths here start with /v2 and are added to the server address
        /// (e.g. https://api-test.ksef.mf.gov.pl).
        /// </summary>
        public static string ChallengeEndpoint = @"/v2/auth/challenge";
        public static string InitTokenEndpoint = @"/v2/auth/ksef-token";
        public static string GetInvoicesMetadata = @"/v2/invoices/query/metadata";
        public static string GetInvoiceExport = @"/v2/invoices/exports";
        public static string GetTokenRedeem = @"/v2/auth/token/redeem";


        /// <summary>
        /// Contains the literal placeholder {ksefNumber}, which has to be replaced before sending;
        /// nothing in this class fills it in.
        /// </summary>
        public static string DetailOfFactureEndpoint = @"/v2/invoices/ksef/{ksefNumber}";


        public static string GetCertificates = @"/v2/security/public-key-certificates";
        public static string VerifyToken = @"/v2/auth";
        public static string SessionStatuses = @"/v2/auth/sessions";

        public static string CertificateXAdESAuth = @"/v2/auth/xades-signature";


    }
}
