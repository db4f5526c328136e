/*
 * Transaction terms: KursUmowny, WalutaUmowna, WarunkiDostawy text, and nested Umowy, Zamowienia,
 * NrPartiiTowaru and Transport parts. Only PodmiotPosredniczacy has a Specified flag, so
 * KursUmowny always holds a decimal.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IWarunkiTransakcji
    {
        decimal KursUmowny { get; set; }
        INrPartiiTowaru NrPartiiTowaru { get; set; }
        sbyte PodmiotPosredniczacy { get; set; }
        bool PodmiotPosredniczacySpecified { get; set; }
        ITransport Transport { get; set; }
        IUmowy Umowy { get; set; }
        TKodWaluty WalutaUmowna { get; set; }
        string WarunkiDostawy { get; set; }
        IZamowienia Zamowienia { get; set; }
    }
}
