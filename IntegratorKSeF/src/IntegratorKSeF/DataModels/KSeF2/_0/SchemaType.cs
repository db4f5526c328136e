/*
 * FA2 or FA3; FA2 is the zero default value.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public enum SchemaType
    {
        FA2,

        FA3
    }
}
