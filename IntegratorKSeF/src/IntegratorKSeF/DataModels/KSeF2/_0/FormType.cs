/*
 * FA, PEF or RR; FA is the zero default value.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public enum FormType
    {
        FA,

        PEF,

        RR
    }
}
