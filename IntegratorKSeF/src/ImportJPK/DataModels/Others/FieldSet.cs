/*
 * Six field-group selectors from Common to Poz; Common is the zero default.
 */
namespace ImportJPK.DataModels.Others
{
    public enum FieldSet
    {
        Common,
        Kh,
        Netto,
        Vat,
        Header,
        Poz
    }
}
