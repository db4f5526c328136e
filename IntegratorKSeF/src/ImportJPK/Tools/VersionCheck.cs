/*
 * Version markers; UpToDate is declared before V2023_0, so its numeric value is below V2023_0,
 * V2024_0 and V2024_1.
 */
namespace ImportJPK.Tools
{
    public enum VersionCheck
    {
        None,
        V7,
        V10,
        V2021_1b,
        V2022_1,
        V2022_2,
        UpToDate,
        V2023_0,
        V2024_0,
        V2024_1,
    }
}
