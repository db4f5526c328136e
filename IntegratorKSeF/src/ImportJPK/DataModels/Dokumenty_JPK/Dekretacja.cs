/*
 * Holds the gross, net and VAT account numbers used to post a document, plus a name, a Div flag
 * and a parallel account. Changes to the three accounts raise PropertyChanged so that bound views
 * refresh. The constructors copy these values from an AccSchema. FA and VAT schemas also supply
 * the VAT account, and for a foreign counterparty they replace the gross account with WNZagr.
 */
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ImportJPK.DataModels.Dokumenty_JPK
{
    public class Dekretacja : INotifyPropertyChanged
    {
        private string kontoBrutto;

        public string KontoBrutto
        {
            get { return kontoBrutto; }
            set {
                kontoBrutto = value;
                OnPropertyChanged();
            }
        }

        private string kontoNetto;

        public string KontoNetto
        {
            get { return kontoNetto; }
            set {
                kontoNetto= value;
                OnPropertyChanged();
            }
        }

        private string kontoVAT;

        public string KontoVAT
        {
            get { return kontoVAT; }
            set
            {
                kontoVAT = value;
                OnPropertyChanged();
            }
        }

        public string Name { get; set; }
        public bool DivBrutto { get; set; }
        public ParallelAcc ParallelAcc { get; set; } = null;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so each account setter
        /// reports itself without passing a string.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public Dekretacja()
        {

        }

        /// <summary>
        /// Shorthand for a domestic counterparty, so WNZagr is never used.
        /// </summary>
        public Dekretacja(AccSchema schema):this(schema, false)
        {
        }

        /// <summary>
        /// WN becomes the gross account and MA the net account. A null schema throws
        /// NullReferenceException on the first read.
        /// </summary>
        public Dekretacja(AccSchema schema, bool zagr)
        {
            KontoBrutto = schema.WN;
            KontoNetto = schema.MA;
            ParallelAcc = schema.ParallelAcc;
            DivBrutto = schema.Div;

            // Only an FASchema sets Name. For any schema that is neither FA nor VAT, KontoVAT
            // stays null and the gross account stays WN even when zagr is true.
            if(schema is FASchema)
            {
                Name = (schema as FASchema).Name;
                KontoVAT = (schema as FASchema).Vat;
                if (zagr)
                {
                    KontoBrutto = (schema as FASchema).WNZagr;
                }
            }
            else if (schema is VATSchema)
            {
                KontoVAT = (schema as VATSchema).Vat;
                if (zagr)
                {
                    KontoBrutto = (schema as VATSchema).WNZagr;
                }
            }
        }
    }
}
