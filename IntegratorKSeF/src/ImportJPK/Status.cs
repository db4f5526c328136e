/*
 * Two states, LogIn and LogOut; LogIn is the zero default value.
 */
namespace ImportJPK
{
    public enum Status
    {
        LogIn,
        LogOut
    }
}
