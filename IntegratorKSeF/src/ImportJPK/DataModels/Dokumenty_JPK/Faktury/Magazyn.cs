/*
 * Warehouse document model whose check state, definition, error counts, error and export status
 * raise PropertyChanged for bound views. The constructor runs Check at once, so Error always
 * reflects Value against the sum of its positions. ApplySchema or ApplySchemas assign postings to
 * the document and its positions. The two Match overloads pick a DocTypeSchema from Kod and test
 * search options against Kod, definition shortcut and counterparty.
 */
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ImportJPK.DataModels.Dokumenty_JPK.Faktury
{
    public class Magazyn : INotifyPropertyChanged
    {
        public bool IsChecked
        {
            get => isChecked;
            set 
            {
                isChecked = value;
                OnPropertyChanged(nameof(IsChecked)); 
            }
        }
        public bool NegVals { get; set; } = false;
        public DefinicjaDokumentu Definition
        {
            get => definition;
            set
            {
                definition = value;
                OnPropertyChanged(nameof(Definition));
            }
        }

        public MAG MAGType { get; set; }
        public string Description { get; set; }
        public OkresVatWg OkresVatWg { get; set; }
        public string Kod { get; set; }
        public string Kontrahent { get; set; }
        public DateTime Date { get; set; }
        public DateTime? OperationDate { get; set; }
        public DateTime? FaDate { get; set; }
        public string FaNumber { get; set; }

        private int _Errors = 0;
        public int Errors
        {
            get => _Errors;
            set
            {
                _Errors = value;
                OnPropertyChanged(nameof(Errors));
            }
        }
        private int _Warnings = 0;
        public int Warnings
        {
            get => _Warnings;
            set
            {
                _Warnings = value;
                OnPropertyChanged(nameof(Warnings));
            }
        }

        public double Value { get; set; }
        public List<PozycjaMAG> Pozycje { get; set; }
        public Dekretacja Dekretacja { get; set; }

        public List<SymfoniaError> SymfoniaExportErrorMessages { get; set; }
        /// <summary>
        /// Gives 0 while no error list has been assigned.
        /// </summary>
        public int SymfoniaErrorsCount { get => SymfoniaExportErrorMessages == null ? 0 : SymfoniaExportErrorMessages.Count(); }

        private FakturaError error = FakturaError.None;
        public FakturaError Error
        {
            get => error;
            set
            {
                error = value;
                OnPropertyChanged(nameof(Error));
            }
        }

        private FakturaStatus status = FakturaStatus.NotExported;
        public FakturaStatus ExportStatus
        {
            get => status;
            set
            {
                status = value;
                OnPropertyChanged(nameof(ExportStatus));
            }
        }

        private bool isChecked = false;
        private DefinicjaDokumentu definition;

        /// <summary>
        /// Validation runs as the last step, after Value and Pozycje are set. Pozycje must be
        /// non-null unless Value is 0, because only a zero Value returns before the positions are
        /// summed.
        /// </summary>
        public Magazyn(MAG mag, string nr, string kh, DateTime date, DateTime? opDate, 
                    DateTime? faDate, string faNr, double val, List<PozycjaMAG> pozycje)
        {
            this.MAGType = mag;
            this.Kod = nr;
            this.Kontrahent = kh;
            this.Date = date;
            this.OperationDate = opDate;
            this.FaDate = faDate;
            this.FaNumber = faNr;
            this.Value = val;
            this.Pozycje = pozycje;
            Check();
        }

        public double GetPozycjeSummary()
        {
            double sum = 0;
            foreach (PozycjaMAG p in Pozycje)
            {
                sum += p.Wartosc;
            }
            return sum;
        }

        /// <summary>
        /// The document and all its positions share one Dekretacja instance, so a change through
        /// any of them shows in all.
        /// </summary>
        public void ApplySchema(AccSchema schema)
        {
            Dekretacja = new Dekretacja(schema);
            foreach (PozycjaMAG pos in Pozycje)
            {
                pos.Dekretacja = Dekretacja;
            }
        }

        /// <summary>
        /// The document gets the default schema (null if none is default). Each position starts
        /// from that default, and the last schema in list order with a non-empty Phrase1 or Phrase2
        /// that matches NazwaTowaru overrides it. For example, if A and then B both match "olej", B
        /// wins. Each position gets its own Dekretacja.
        /// </summary>
        public void ApplySchemas(List<MAGSchema> schemas)
        {
            Dekretacja = new Dekretacja(schemas.FirstOrDefault(s => s.IsDefault));
            foreach (PozycjaMAG pos in Pozycje)
            {
                MAGSchema schema = schemas.FirstOrDefault(s => s.IsDefault);

                string nazwaTowaru = pos.NazwaTowaru;

                foreach (MAGSchema toCheck in schemas)
                {
                    bool hasPhrase1 = toCheck.Phrase1 != string.Empty;
                    bool hasPhrase2 = toCheck.Phrase2 != string.Empty;

                    if (hasPhrase1 && hasPhrase2 && (Calculation.Match(nazwaTowaru, toCheck.Phrase1) || Calculation.Match(nazwaTowaru, toCheck.Phrase2)))
                    {
                        schema = toCheck;
                    }
                    else if (hasPhrase1 && Calculation.Match(nazwaTowaru, toCheck.Phrase1))
                    {
                        schema = toCheck;
                    }
                    else if (hasPhrase2 && Calculation.Match(nazwaTowaru, toCheck.Phrase2))
                    {
                        schema = toCheck;
                    }
                }
                
                pos.Dekretacja = new Dekretacja(schema);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this,
                                  new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Case-insensitive substring test of each schema's Phrase in Kod. Later matches overwrite
        /// earlier ones, so the last matching schema wins, and an empty Phrase matches any Kod.
        /// Returns null when nothing matches.
        /// </summary>
        public DocTypeSchema Match(List<DocTypeSchema> schemas)
        {
            DocTypeSchema match = null;
            foreach (DocTypeSchema schema in schemas)
            {
                if (Kod.ToUpper().Contains(schema.Phrase.ToUpper()))
                {
                    match = schema;
                }
            }
            return match;
        }

        /// <summary>
        /// True if any enabled, non-null field contains the phrase, ignoring case.
        /// </summary>
        public bool Match(SearchOptions options)
        {
            string search = options.Phrase.ToUpper();
            return
                (options.Code && Kod != null && Kod.ToUpper().Contains(search)) ||
                (options.Definition && Definition != null && Definition.Shortcut.ToUpper().Contains(search)) ||
                (options.Kontrahent && Kontrahent != null && Kontrahent.ToUpper().Contains(search));
        }

        public void Check()
        {
            Error = SelfCheck();
        }

        /// <summary>
        /// A zero Value is rejected first. Otherwise diff is the absolute gap between the position
        /// sum and Value, passed through Calculation.TwoDecimal. Any gap above
        /// Faktura.PermissibleError gives GTpermissible, a smaller nonzero gap gives LTpermissible,
        /// and an exact match gives None. For example, Value 100 with positions summing to 99.98
        /// gives diff 0.02.
        /// </summary>
        private FakturaError SelfCheck()
        {
            if (Value == 0) return FakturaError.ImpermissibleZero;

            double diff = Calculation.TwoDecimal(Math.Abs(GetPozycjeSummary() - Value));

            if (diff > Faktura.PermissibleError) return FakturaError.GTpermissible;
            if (diff > 0) return FakturaError.LTpermissible;

            return FakturaError.None;
        }
    }
}
