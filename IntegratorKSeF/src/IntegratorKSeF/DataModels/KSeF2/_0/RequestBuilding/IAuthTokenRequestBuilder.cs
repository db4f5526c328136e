/*
 * First builder stage: WithChallenge leads on to context, identifier type, then Build.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding
{
    public interface IAuthTokenRequestBuilder
    {
        IAuthTokenRequestBuilderWithChallenge WithChallenge(string challenge);
    }
}
