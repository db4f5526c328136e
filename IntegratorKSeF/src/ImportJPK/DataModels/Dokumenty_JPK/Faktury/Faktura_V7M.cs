/*
 * Models a VAT-7 invoice for JPK import. Faktura_V7M extends Faktura with KSeF number, GTU codes,
 * FP/TP flags and a rate, and it is built from a list of Zapis lines. The constructor hands the
 * common data to the base class and stores its own fields. For purchases it moves the issue date
 * into DataWplywu. It then reads a date out of the KSeF number and runs SelfCheck into Error.
 * SetRate repeats that last step after changing Rate, and Copy goes back through the constructor.
 * Each Zapis holds one net/VAT line with a normalized rate, either given directly or split out of
 * a gross amount.
 */
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace ImportJPK.DataModels.Dokumenty_JPK.Faktury
{
    //Vat 7 
    public class Faktura_V7M : Faktura
    {
        public string FP { get; set; }
        public string TP { get; set; }
        public int LP { get; set; }
        public bool KAS { get; set; }
        public string StawkaVat { get; set; }
        public string KSeFNr { get; set; }
        public DateTime? DataWystawieniaKSeF { get; set; }

        public List<string> GTUs { get; set; }
        public List<string> Indicators { get; set; }
        /// <summary>
        /// Joins GTUs with commas and drops the trailing comma, so ["GTU_01","GTU_12"] gives
        /// "GTU_01,GTU_12". A null or empty list gives "", because null?.Count compared with a
        /// number is false.
        /// </summary>
        public string gtuString
        {
            get
            {
                StringBuilder str = new StringBuilder();
                for (int i = 0; i < GTUs?.Count; i++)
                {
                    str.Append(GTUs[i] + ",");
                }
                if (GTUs?.Count > 0)
                    str.Length--;
                return str.ToString();
            }


        }
        /// <summary>
        /// Any value other than exactly "Tak", null included, shows as "Nie". The setter discards
        /// what it is given.
        /// </summary>
        public string FP_details
        {
            get
            {
                return FP == "Tak" ? FP : "Nie";
            }
            set
            {

            }
        }
        public string TP_details
        {
            get
            {
                return TP == "Tak" ? TP : "Nie";
            }
            set
            {

            }
        }
        /// <summary>
        /// Derived from Netto and Vat each time it is read; assigning it has no effect.
        /// </summary>
        public double Brutto
        {
            get
            {
                return Netto + Vat;
            }
            set
            {

            }
        }
        public DateTime? DataWplywu { get; set; }
        /// <summary>
        /// Raises OnPropertyChanged so anything bound to Rate sees the new value.
        /// </summary>
        public RatePresenter Rate
        {
            get
            {
                return rate;
            }
            set
            {
                rate = value;
                OnPropertyChanged(nameof(Rate));
            }
        }
        /// <summary>
        /// IsShown sluzy jako wskaznik do wyswietlenia informacji ze ta faktura powinna byc wykazana w kolejnym deklaracji
        /// </summary>
        public bool IsShown { get; set; } = false;
        public Faktura_V7M(string kod, string waluta, List<Zapis> zapisy, DateTime? dataWyst, DateTime? dataOp, DateTime? TerminPlat, Kontrahent kontrahent, int lp, Operation operation, string fp, string tp, string ksefNr) : base(kod, waluta, zapisy, operation, JPKType.V7, dataWyst, dataOp, TerminPlat, kontrahent)
        {
            LP = lp;
            KAS = true;
            FP = fp;
            TP = tp;
            KSeFNr = ksefNr;
            //Nalezy skorygowac Daty w przypadku faktury zakupowej
            if (operation == Operation.Buy)
            {
                // For purchases the date passed in as the issue date becomes the receipt date, and
                // DataWystawienia is cleared. This happens before SelfCheck runs.
                DataWplywu = DataWystawienia;
                DataWystawienia = null;
            }
            // Takes the second dash-separated segment of KSeFNr and parses it as yyyyMMdd. With no
            // dash the date stays null. A second segment in another form makes ParseExact throw,
            // and a null KSeFNr fails at Split.
            DataWystawieniaKSeF = KSeFNr.Split('-').Length > 1 ? DateTime.ParseExact(KSeFNr.Split('-')[1], "yyyyMMdd", null) : (DateTime?)null;
            // Runs last, after every field, date move and parsed date is in place.
            Error = SelfCheck();
        }
        public Faktura_V7M Copy(bool preserveCheck)
        {
            // For a purchase DataWplywu goes in, since the constructor moves the passed date there
            // again. The copy shares the same Zapisy list and Kontrahent as the original.
            var fv = new Faktura_V7M(Kod, Waluta, Zapisy, Operation == Operation.Buy ? DataWplywu : DataWystawienia, DataOperacji, TerminPlatnosci, Kontrahent, LP, Operation, FP, TP, KSeFNr)
            {
                Definition = Definition,
                Rejestr = Rejestr,
                Rate = Rate
            };
            // Without preserveCheck the copy keeps the default IsChecked instead of the
            // original's.
            if (preserveCheck)
            {
                fv.IsChecked = IsChecked;
            }
            return fv;
        }
        public string StawkaDescription
        {
            get
            {
                // Exactly one line gives that line's rate text. Two or more lines, and also zero
                // lines, give "mieszane".
                if (Zapisy.Count == 1)
                {
                    return Zapisy.First().StawkaDesc;
                }
                else
                {

                    return "mieszane";
                } 
            }
            set
            {

            }

        }

        public void SetRate(RateSettings settings)
        {
            // Error is recomputed after Rate changes, so it reflects the new rate setting.
            Rate = GetRate(settings);
            Error = SelfCheck();
          
        }
    }

    public class Zapis
    {

        public double Netto { get; set; }
        public bool IsGtu { get; set; }
        public string GtuString { get; set; }
        public double Brutto
        {
            get { return Netto + Vat; }
        }
        public double Vat { get; set; }
        public double VatPLN { get; set; }
        public string StawkaVAT { get; set; }
        public string StawkaDesc
        {
            get
            {
                // The codes NP, OO, ZW and OSS are shown as they are. Any other rate gets a
                // percent sign, so "23" becomes "23%".
                if (!(StawkaVAT == "NP" || StawkaVAT == "OO" || StawkaVAT == "ZW" || StawkaVAT == "OSS"))
                {
                    return StawkaVAT + "%";
                }
                else
                {
                    return StawkaVAT;
                }
            }
        }
        public Zapis()
        {

        }
        /// <summary>
        /// Zapis w ewidencji faktury
        /// </summary>
        /// <param name="netto">Kwota netto.</param>
        /// <param name="vat">Kwota VAT.</param>
        /// <param name="stawka">Stawka VAT</param>
        /// <param name="gtu">Kod GTU, opcjonalnie</param>
        public Zapis(double netto, double vat, double vatPLN, string stawka, string gtu = "")
        {
            Netto = netto;
            Vat = vat;
            VatPLN = vatPLN;
            // When the rate contains "%", the last character is dropped, so "23%" becomes "23".
            // Upper-casing then lets "zw" match "ZW" in StawkaDesc.
            if (stawka.Contains("%"))
                stawka = stawka.Substring(0, stawka.Length - 1);
            StawkaVAT = stawka.ToUpper();

            // A null or empty gtu leaves GtuString null and IsGtu false.
            if (!string.IsNullOrEmpty(gtu))
            {
                GtuString = gtu;
                IsGtu = true;
            }
            else
                IsGtu = false;
        }
        public Zapis(double brutto, string stawka, string gtu = "")
        {
            if (stawka.Contains("%"))
                stawka = stawka.Substring(0, stawka.Length - 1);
            StawkaVAT = stawka.ToUpper();
            double valueVat;
            // If parsing fails, valueVat stays 0. A code such as "ZW" therefore gets zero VAT, and
            // Netto equals the gross amount.
            double.TryParse(StawkaVAT, out valueVat);

            if (!string.IsNullOrEmpty(gtu))
            {
                GtuString = gtu;
                IsGtu = true;
            }
            else
                IsGtu = false;
            // Extracts VAT from gross: 123 at rate "23" gives 123 × 23 / 123 = 23, so Vat is 23
            // and Netto is 100. VatPLN simply equals Vat.
            Vat = (brutto) * (valueVat / (100.0 + valueVat));
            Netto = brutto - Vat;
            VatPLN = Vat;
        }
        /// <summary>
        /// Passes vat again as vatPLN, so both amounts are the same.
        /// </summary>
        public Zapis(double netto, double vat, string stawka)
            : this(netto, vat, vat, stawka)
        {
        }
    }

}
