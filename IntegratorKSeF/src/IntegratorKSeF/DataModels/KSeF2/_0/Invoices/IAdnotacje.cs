/*
 * Groups a NoweSrodkiTransportu part, five sbyte fields from P_16 to P_23, and PMarzy and
 * Zwolnienie parts, all settable and typed by interfaces.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IAdnotacje
    {
        INoweSrodkiTransportu NoweSrodkiTransportu { get; set; }

        sbyte P_16 { get; set; }

        sbyte P_17 { get; set; }

        sbyte P_18 { get; set; }

        sbyte P_18A { get; set; }

        sbyte P_23 { get; set; }

        IPMarzy PMarzy { get; set; }

        IZwolnienie Zwolnienie { get; set; }
    }
}
