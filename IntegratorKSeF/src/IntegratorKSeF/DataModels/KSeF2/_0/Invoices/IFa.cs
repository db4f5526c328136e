/*
 * Exposes the invoice body as settable properties: the P_1 date, amounts under field codes P_13_x,
 * P_14_x and P_15, currency and exchange rates, correction details, and nested parts such as
 * FaWiersz, Platnosc, Rozliczenie, Podmiot1K and Podmiot2K. Nested parts are typed either as other
 * interfaces in this namespace or directly as SchemaFa2 classes and arrays.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IFa
    {
        IAdnotacje Adnotacje { get; set; }
        FakturaFADaneFaKorygowanej DaneFaKorygowanej { get; set; }
        TKluczWartosc DodatkowyOpis { get; set; }
        FakturaFAFakturaZaliczkowa[] FakturaZaliczkowa { get; set; }
        FakturaFAFaWiersz[] FaWiersz { get; set; }
        /// <summary>
        /// FP, TP and ZwrotAkcyzy are sbyte values with companion Specified flags; a value type
        /// cannot be null, so only the flag tells an explicit 0 from an unset member.
        /// </summary>
        sbyte FP { get; set; }
        bool FPSpecified { get; set; }
        object Item { get; set; }
        TKodWaluty KodWaluty { get; set; }
        /// <summary>
        /// Each of the two rates has its own Specified flag a few lines below, and a caller must
        /// keep each rate and its flag in step.
        /// </summary>
        decimal KursWalutyZ { get; set; }
        decimal KursWalutyZK { get; set; }
        bool KursWalutyZKSpecified { get; set; }
        bool KursWalutyZSpecified { get; set; }
        string NrFaKorygowany { get; set; }
        string OkresFaKorygowanej { get; set; }
        System.DateTime P_1 { get; set; }
        /// <summary>
        /// Unlike P_13_6_1 onward, P_13_1 to P_13_5, P_14_1 to P_14_4 and P_15 have no Specified
        /// flag, so they always carry a decimal, zero if never set.
        /// </summary>
        decimal P_13_1 { get; set; }
        decimal P_13_10 { get; set; }
        bool P_13_10Specified { get; set; }
        decimal P_13_11 { get; set; }
        bool P_13_11Specified { get; set; }
        decimal P_13_2 { get; set; }
        decimal P_13_3 { get; set; }
        decimal P_13_4 { get; set; }
        decimal P_13_5 { get; set; }
        decimal P_13_6_1 { get; set; }
        bool P_13_6_1Specified { get; set; }
        decimal P_13_6_2 { get; set; }
        bool P_13_6_2Specified { get; set; }
        decimal P_13_6_3 { get; set; }
        bool P_13_6_3Specified { get; set; }
        decimal P_13_7 { get; set; }
        bool P_13_7Specified { get; set; }
        decimal P_13_8 { get; set; }
        bool P_13_8Specified { get; set; }
        decimal P_13_9 { get; set; }
        bool P_13_9Specified { get; set; }
        decimal P_14_1 { get; set; }
        decimal P_14_1W { get; set; }
        bool P_14_1WSpecified { get; set; }
        decimal P_14_2 { get; set; }
        decimal P_14_2W { get; set; }
        bool P_14_2WSpecified { get; set; }
        decimal P_14_3 { get; set; }
        decimal P_14_3W { get; set; }
        bool P_14_3WSpecified { get; set; }
        decimal P_14_4 { get; set; }
        decimal P_14_4W { get; set; }
        bool P_14_4WSpecified { get; set; }
        decimal P_14_5 { get; set; }
        bool P_14_5Specified { get; set; }
        decimal P_15 { get; set; }
        decimal P_15ZK { get; set; }
        string P_1M { get; set; }
        string P_2 { get; set; }
        IPlatnosc Platnosc { get; set; }
        IPodmiot1K Podmiot1K { get; set; }
        IPodmiot2K Podmiot2K { get; set; }
        string PrzyczynaKorekty { get; set; }
        TRodzajFaktury RodzajFaktury { get; set; }
        IRozliczenie Rozliczenie { get; set; }
        sbyte TP { get; set; }
        bool TPSpecified { get; set; }
        TTypKorekty TypKorekty { get; set; }
        bool TypKorektySpecified { get; set; }
        IWarunkiTransakcji WarunkiTransakcji { get; set; }
        string[] WZ { get; set; }
        IZaliczkaCzesciowa ZaliczkaCzesciowa { get; set; }
        IZamowienie Zamowienie { get; set; }
        sbyte ZwrotAkcyzy { get; set; }
        bool ZwrotAkcyzySpecified { get; set; }
    }
}
