/*
 * Static entry point that returns an IAuthTokenRequestBuilder by delegating to
 * AuthTokenRequestBuilderImpl.Create.
 */
using System.IO;
using IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding;

namespace IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding
{
    public static class AuthTokenRequestBuilder
    {
        public static IAuthTokenRequestBuilder Create()
        {
            return AuthTokenRequestBuilderImpl.Create();
        }
    }
}
