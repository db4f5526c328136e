/*
 * Four identifier kinds; None is the zero default value.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public enum ContextIdentifierType
    {
        None,

        Other,

        Nip,

        VatUe
    }
}
