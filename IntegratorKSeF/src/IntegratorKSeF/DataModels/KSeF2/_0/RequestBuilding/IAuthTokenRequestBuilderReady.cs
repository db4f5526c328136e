namespace IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding
{
    /// <summary>
    /// Last stage. Here the authorization policy may be added or skipped before Build.
    /// </summary>
    public interface IAuthTokenRequestBuilderReady
    {
        /// <summary>
        /// Dodaje restrykcje dotyczące tego uwierzytelnienia
        /// </summary>
        IAuthTokenRequestBuilderReady WithAuthorizationPolicy(AuthenticationTokenAuthorizationPolicy authorizationPolicy);

        /// <summary>
        /// Buduje wniosek
        /// </summary>
        AuthenticationTokenRequest Build();
    }
}
