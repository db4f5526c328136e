/*
 * Four subject slots; Subject1 is the zero default value.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public enum SubjectType
    {
        Subject1,

        Subject2,

        Subject3,

        SubjectAuthorized
    }
}
