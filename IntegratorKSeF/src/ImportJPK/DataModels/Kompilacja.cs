/*
 * Two build modes, TEST and PRODUKCJA; TEST is the zero default value.
 */
namespace ImportJPK.DataModels
{
    public enum Kompilacja
    {
        TEST,
        PRODUKCJA
    }
}
