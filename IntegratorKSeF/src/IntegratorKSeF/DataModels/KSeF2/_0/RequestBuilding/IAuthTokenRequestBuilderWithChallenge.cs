namespace IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding
{
    /// <summary>
    /// Second stage. Both overloads lead to the same next step.
    /// </summary>
    public interface IAuthTokenRequestBuilderWithChallenge
    {
        /// <summary>
        /// Określa Kontekst w jakim podmiot chce się uwierzytelnić
        /// </summary>
        IAuthTokenRequestBuilderWithContext WithContext(AuthenticationTokenContextIdentifierType type, string value);

        /// <summary>
        /// Określa Kontekst w jakim podmiot chce się uwierzytelnić
        /// </summary>
        IAuthTokenRequestBuilderWithContext WithContext(AuthenticationTokenContextIdentifier contextIdentifier);
    }
}
