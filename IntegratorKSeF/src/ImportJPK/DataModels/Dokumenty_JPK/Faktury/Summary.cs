/*
 * Running totals for the checked documents: Add counts one document and adds its amounts, and Dec
 * reverses that, so Dec must get the same three amounts that Add got.
 */
namespace ImportJPK.DataModels.Dokumenty_JPK.Faktury
{
    /// <summary>
    /// Podsumowanie zaznaczonych dokumentów: liczba i sumy kwot.
    /// </summary>
    public class Summary
    {
        public int Count { get; set; }
        public double Netto { get; set; }
        public double Vat { get; set; }
        public double Brutto { get; set; }

        /// <summary>
        /// The parameter order is netto, brutto, vat, which is not the order of the properties.
        /// </summary>
        public void Add(double netto, double brutto, double vat)
        {
            Count++;
            Netto += netto;
            Brutto += brutto;
            Vat += vat;
        }

        public void Dec(double netto, double brutto, double vat)
        {
            Count--;
            Netto -= netto;
            Brutto -= brutto;
            Vat -= vat;
        }
    }
}
