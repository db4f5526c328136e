/*
 * Eight login outcomes; Success is zero, so an unset value reads as Success.
 */
namespace ImportJPK.DataModels.User
{
    public enum LoginStatus
    {
        Success,
        Failure,
        UpdateError,
        CompanyDataError,
        WrongData,
        IntegrationError,
        F50NotInstalled,
        ERPNotInstalled
    }
}
