using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace ImportJPK.DataModels.Dokumenty_JPK.Dokumenty
{
    /// <summary>
    /// Wspólna podstawa faktur z plików JPK i z KSeF: nagłówek, zapisy VAT, kontrahent oraz stan
    /// przygotowania do eksportu. Netto, Vat i VatPLN, dopóki nie ustawione, są sumami Zapisów.
    /// </summary>
    public abstract class Faktura : INotifyPropertyChanged, IFaktura
    {
        /// <summary>
        /// Dopuszczalna różnica zaokrągleń między nagłówkiem a sumą zapisów (w złotych).
        /// </summary>
        public static double PermissibleError = 0.05;

        /// <summary>
        /// Adres API kursów NBP (testy mogą go podmienić na lokalny serwer).
        /// </summary>
        public static string NBPApiAddress = "https://api.nbp.pl";

        // Tyle dni wstecz szukana jest tabela kursów (weekendy i święta nie mają tabel).
        private const int NBPMaxDaysBack = 10;

        protected RatePresenter rate = new RatePresenter();

        [XmlIgnore] public string Kod { get; set; }
        [XmlIgnore] public string Waluta { get; set; }
        [XmlIgnore] public string Description { get; set; }
        [XmlIgnore] public List<Zapis> Zapisy { get; set; }
        [XmlIgnore] public Operation Operation { get; set; }
        [XmlIgnore] public JPKType Type { get; set; }
        [XmlIgnore] public OkresVatWg OkresVatWg { get; set; }
        [XmlIgnore] public DateTime? DataWystawienia { get; set; }
        [XmlIgnore] public DateTime? DataOperacji { get; set; }
        [XmlIgnore] public DateTime? TerminPlatnosci { get; set; }
        [XmlIgnore] public Kontrahent Kontrahent { get; set; }
        [XmlIgnore] public Dekretacja Dekretacja { get; set; }
        [XmlIgnore] public List<SymfoniaError> SymfoniaExportErrorMessages { get; set; }
        public int SymfoniaErrorsCount { get => SymfoniaExportErrorMessages == null ? 0 : SymfoniaExportErrorMessages.Count; }

        private double? netto;
        private double? vat;
        private double? vatPLN;
        [XmlIgnore]
        public double Netto
        {
            get => netto ?? Calculation.TwoDecimal(Zapisy?.Sum(z => z.Netto) ?? 0);
            set => netto = value;
        }
        [XmlIgnore]
        public double Vat
        {
            get => vat ?? Calculation.TwoDecimal(Zapisy?.Sum(z => z.Vat) ?? 0);
            set => vat = value;
        }
        [XmlIgnore]
        public double VatPLN
        {
            get => vatPLN ?? Calculation.TwoDecimal(Zapisy?.Sum(z => z.VatPLN) ?? 0);
            set => vatPLN = value;
        }

        private bool isChecked;
        [XmlIgnore]
        public bool IsChecked
        {
            get => isChecked;
            set { isChecked = value; OnPropertyChanged(); }
        }

        private DefinicjaDokumentu definition;
        [XmlIgnore]
        public DefinicjaDokumentu Definition
        {
            get => definition;
            set { definition = value; OnPropertyChanged(); }
        }

        private Rejestr rejestr;
        [XmlIgnore]
        public Rejestr Rejestr
        {
            get => rejestr;
            set { rejestr = value; OnPropertyChanged(); }
        }

        private FakturaError error = FakturaError.None;
        [XmlIgnore]
        public FakturaError Error
        {
            get => error;
            set { error = value; OnPropertyChanged(); }
        }

        private FakturaStatus status = FakturaStatus.NotExported;
        [XmlIgnore]
        public FakturaStatus ExportStatus
        {
            get => status;
            set { status = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public Faktura()
        {
        }

        public Faktura(string kod, string waluta, List<Zapis> zapisy, Operation operation, JPKType type,
            DateTime? dataWyst, DateTime? dataOp, DateTime? terminPlat, Kontrahent kontrahent)
        {
            Kod = kod;
            Waluta = waluta;
            Zapisy = zapisy;
            Operation = operation;
            Type = type;
            DataWystawienia = dataWyst;
            DataOperacji = dataOp;
            TerminPlatnosci = terminPlat;
            Kontrahent = kontrahent;
        }

        /// <summary>
        /// Fraza schematu szukana w numerze dokumentu, bez względu na wielkość liter. Wygrywa
        /// ostatni pasujący schemat; null, gdy żaden nie pasuje.
        /// </summary>
        public virtual DocTypeSchema Match(List<DocTypeSchema> schemas)
        {
            DocTypeSchema match = null;
            foreach (DocTypeSchema schema in schemas)
            {
                if (Kod.Match(schema.Phrase))
                {
                    match = schema;
                }
            }
            return match;
        }

        /// <summary>
        /// Czy fraza występuje w którymś z pól włączonych w opcjach wyszukiwania.
        /// </summary>
        public bool Match(SearchOptions options)
        {
            string phrase = options.Phrase;
            return
                (options.Code && Kod.Match(phrase)) ||
                (options.Currency && Waluta.Match(phrase)) ||
                (options.Operation && Operation.ToDescription().Match(phrase)) ||
                (options.Kontrahent && Kontrahent != null && (Kontrahent.Kod.Match(phrase) || Kontrahent.NIP.Match(phrase))) ||
                (options.Definition && Definition != null && Definition.Shortcut.Match(phrase)) ||
                (options.Rejestr && Rejestr != null && Rejestr.Name.Match(phrase));
        }

        /// <summary>
        /// Faktura w walucie obcej wymaga kursu. Suma brutto zapisów porównywana jest z nagłówkiem
        /// (Netto + Vat): różnica do PermissibleError to LTpermissible, większa GTpermissible.
        /// </summary>
        public virtual FakturaError SelfCheck()
        {
            if (!IsPLN() && (rate == null || rate.Value == 0))
                return FakturaError.InvalidRate;
            return CheckSum(Netto + Vat);
        }

        protected FakturaError CheckSum(double brutto)
        {
            double diff = Calculation.TwoDecimal(Math.Abs((Zapisy?.Sum(z => z.Brutto) ?? 0) - brutto));
            if (diff > PermissibleError) return FakturaError.GTpermissible;
            if (diff > 0) return FakturaError.LTpermissible;
            return FakturaError.None;
        }

        protected bool IsPLN()
        {
            return string.IsNullOrEmpty(Waluta) || Waluta.ToUpper() == "PLN";
        }

        /// <summary>
        /// Kurs do przeliczenia VAT na złote. PLN ma kurs 1. Kurs wzięty z dokumentu (bez numeru
        /// tabeli) zostaje. Inaczej kurs z tabeli NBP z ostatniego dnia roboczego przed datą
        /// wskazaną w ustawieniach; bez tabeli lub przy błędzie połączenia kurs 0 (InvalidRate).
        /// </summary>
        public RatePresenter GetRate(RateSettings settings)
        {
            if (IsPLN())
                return new RatePresenter { Value = 1 };
            if (rate != null && rate.Value != 0 && rate.No == null)
                return rate;

            DateTime? date;
            switch (settings.DateFrom)
            {
                case NBPDateFrom.DataWyst: date = DataWystawienia ?? DataOperacji; break;
                case NBPDateFrom.terminPlat: date = TerminPlatnosci ?? DataWystawienia ?? DataOperacji; break;
                default: date = DataOperacji ?? DataWystawienia; break;
            }
            if (date == null)
                return new RatePresenter();

            using (WebClient client = new WebClient())
            {
                DateTime day = date.Value.Date;
                for (int i = 0; i < NBPMaxDaysBack; i++)
                {
                    day = day.AddDays(-1);
                    try
                    {
                        string json = client.DownloadString($"{NBPApiAddress}/api/exchangerates/rates/{settings.Table:f}/{Waluta.ToUpper()}/{day:yyyy-MM-dd}/?format=json");
                        Rate found = JsonConvert.DeserializeObject<ExchangeRatesSeries>(json).Rates.First();
                        return new RatePresenter { No = found.No, EffectiveDate = found.EffectiveDate, Value = found.GetValue(settings.ValueFrom) };
                    }
                    catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                    {
                        // Brak tabeli tego dnia: dzień wcześniej.
                    }
                    catch (WebException)
                    {
                        break;
                    }
                }
            }
            return new RatePresenter();
        }
    }
}
