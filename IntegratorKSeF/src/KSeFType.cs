/// <summary>
/// Seven codes declared outside any namespace; VAT is the zero default.
/// </summary>
public enum KSeFType
{
    VAT,
    KOR,
    ZAL,
    ROZ,
    UPR,
    KOR_ZAL,
    KOR_ROZ
}
