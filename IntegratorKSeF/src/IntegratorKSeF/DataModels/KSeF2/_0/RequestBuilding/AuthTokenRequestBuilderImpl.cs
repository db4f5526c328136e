/*
 * Builds an AuthenticationTokenRequest step by step. Create returns a fresh builder, and each With
 * method sets one field of the same request and returns the builder again. Each With method's
 * return type is a later stage interface, so which calls can follow depends on what those
 * interfaces declare. WithContext with a type and value wraps them in an identifier and delegates
 * to the other overload.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding
{
    /// <summary>
    /// One object walks through every stage of the builder and fills the request as it goes.
    /// </summary>
    internal class AuthTokenRequestBuilderImpl : IAuthTokenRequestBuilder, IAuthTokenRequestBuilderWithChallenge, IAuthTokenRequestBuilderWithContext, IAuthTokenRequestBuilderReady
    {
        /// <summary>
        /// Created with the builder and never replaced. Build returns this object itself, not a
        /// copy, and calling a setter again overwrites the earlier value.
        /// </summary>
        private readonly AuthenticationTokenRequest request = new AuthenticationTokenRequest();

        public static IAuthTokenRequestBuilder Create()
        {
            return new AuthTokenRequestBuilderImpl();
        }

        public IAuthTokenRequestBuilderWithChallenge WithChallenge(string challenge)
        {
            request.Challenge = challenge;
            return this;
        }

        public IAuthTokenRequestBuilderWithContext WithContext(AuthenticationTokenContextIdentifierType type, string value)
        {
            return WithContext(new AuthenticationTokenContextIdentifier { Type = type, Value = value });
        }

        public IAuthTokenRequestBuilderWithContext WithContext(AuthenticationTokenContextIdentifier contextIdentifier)
        {
            request.ContextIdentifier = contextIdentifier;
            return this;
        }

        public IAuthTokenRequestBuilderReady WithIdentifierType(AuthenticationTokenSubjectIdentifierTypeEnum type)
        {
            request.SubjectIdentifierType = type;
            return this;
        }

        public IAuthTokenRequestBuilderReady WithAuthorizationPolicy(AuthenticationTokenAuthorizationPolicy authorizationPolicy)
        {
            request.AuthorizationPolicy = authorizationPolicy;
            return this;
        }

        public AuthenticationTokenRequest Build()
        {
            return request;
        }
    }
}
