/*
 * Third builder stage: picking the certificate identifier type returns the ready stage, where
 * Build is available.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding
{
    public interface IAuthTokenRequestBuilderWithContext
    {
        /// <summary>
        /// Określa identyfikacje certyfikaty
        /// </summary>
        IAuthTokenRequestBuilderReady WithIdentifierType(AuthenticationTokenSubjectIdentifierTypeEnum type);
    }
}
