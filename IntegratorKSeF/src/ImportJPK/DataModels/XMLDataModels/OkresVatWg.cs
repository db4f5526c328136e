/*
 * Three choices, DatyWplywu, DatyWystawienia and DatyOperacji; DatyWplywu is the zero default.
 */
namespace ImportJPK.DataModels.XMLDataModels
{
    public enum OkresVatWg
    {
        DatyWplywu,
        DatyWystawienia,
        DatyOperacji
    }
}
