/*
 * Holds an access token and a refresh token, each given as a token string with the time it stays
 * valid until.
 */
using System;

namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public class AuthOperationStatusResponse
    {
        public TokenInfo AccessToken { get; set; }
        public TokenInfo RefreshToken { get; set; }
    }

    public class TokenInfo
    {
        public string Token { get; set; }
        public DateTime ValidUntil { get; set; }
    }
}
