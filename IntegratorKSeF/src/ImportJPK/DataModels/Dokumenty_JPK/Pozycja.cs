using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.Tools;

namespace ImportJPK.DataModels.Dokumenty_JPK
{
    /// <summary>
    /// Pozycja (wiersz) faktury z jej zapisem VAT i dekretacją.
    /// </summary>
    public class Pozycja
    {
        public string Opis { get; set; }
        public string Jednostka { get; set; }
        public string Ilosc { get; set; }
        // Cena jednostkowa.
        public string Cena { get; set; }
        public string GTU { get; set; }
        public Zapis Zapis { get; set; }
        public Dekretacja Dekret { get; set; }

        public Pozycja()
        {
        }

        /// <summary>
        /// isCorrectionPart: value jest kwotą brutto wiersza (np. P_11A); inaczej value jest
        /// kwotą netto, a VAT liczony jest ze stawki, np. 100 przy "23" daje VAT 23.
        /// </summary>
        public Pozycja(string description, string unit, string quantity, string unitPrice, double value,
            string invoiceVatRate, string gtu, bool isCorrectionPart)
        {
            Opis = description;
            Jednostka = unit;
            Ilosc = quantity;
            Cena = unitPrice;
            GTU = gtu;
            if (isCorrectionPart)
            {
                Zapis = new Zapis(value, invoiceVatRate, gtu);
            }
            else
            {
                double.TryParse(invoiceVatRate.Replace("%", ""), out double stawka);
                double vat = Calculation.TwoDecimal(value * stawka / 100.0);
                Zapis = new Zapis(value, vat, vat, invoiceVatRate, gtu);
            }
        }
    }
}
