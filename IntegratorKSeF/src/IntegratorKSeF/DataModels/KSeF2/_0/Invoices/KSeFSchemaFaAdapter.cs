using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using SchemaFa3;
using System.Collections.Generic;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    /// <summary>
    /// Builds one VAT entry from a net/VAT pair for a FakturaFA.
    /// </summary>
    internal class KSeFSchemaFaAdapter
    {
        public KSeFSchemaFaAdapter()
        {
        }

        public void DodajZapis(decimal p13, decimal p14, string stawka, FakturaFA fa, List<Zapis> zapisy)
        {
            // Skips the pair when either amount is zero, so zero-VAT rates add nothing here.
            if (p13 == 0 || p14 == 0) return;

            // For foreign currency the PLN value is VAT times KursWalutyZ, e.g. VAT 23 at rate
            // 4.30 gives 98.90.
            double vatPLN = fa.KodWaluty == TKodWaluty.PLN
                                ? (double)p14
                                : (double)(p14 * fa.KursWalutyZ);

            zapisy.Add(new Zapis((double)p13, (double)p14, vatPLN, stawka, ""));
        }

    }
}
