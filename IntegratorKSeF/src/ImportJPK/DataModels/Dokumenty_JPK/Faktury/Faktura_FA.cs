using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using IntegratorKSeF.DataModels.Dokumenty_JPK.Faktury;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ImportJPK.DataModels.Dokumenty_JPK.Faktury
{
    /// <summary>
    /// Faktura z pozycjami (JPK_FA, KSeF, Fakturownia). Brutto pochodzi z nagłówka dokumentu,
    /// Kontrahent2 to druga strona faktury (dla zakupu nabywca, dla sprzedaży sprzedawca).
    /// </summary>
    public class Faktura_FA : Faktura
    {
        [XmlIgnore] public double Brutto { get; set; }
        [XmlIgnore] public List<Pozycja> Pozycje { get; set; } = new List<Pozycja>();
        [XmlIgnore] public Kontrahent Kontrahent2 { get; set; }

        // Faktura jest już w księgach FK (znaleziona wśród dokumentów bazy).
        private bool inFK;
        [XmlIgnore]
        public bool InFK
        {
            get => inFK;
            set { inFK = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public RatePresenter Rate
        {
            get => rate;
            set { rate = value; OnPropertyChanged(); }
        }

        public Faktura_FA()
        {
        }

        public Faktura_FA(string kod, string waluta, List<Zapis> zapisy, double brutto, Operation operation,
            DateTime? dataWyst, DateTime? dataOp, DateTime? terminPlat, Kontrahent kontrahent, Kontrahent kontrahent2 = null)
            : base(kod, waluta, zapisy, operation, JPKType.FA, dataWyst, dataOp, terminPlat, kontrahent)
        {
            Brutto = brutto;
            Kontrahent2 = kontrahent2;
            Error = SelfCheck();
        }

        /// <summary>
        /// Kopia dzieli z oryginałem listy zapisów i pozycji oraz kontrahentów.
        /// </summary>
        public Faktura_FA Copy(bool preserveCheck)
        {
            var fa = new Faktura_FA(Kod, Waluta, Zapisy, Brutto, Operation, DataWystawienia, DataOperacji, TerminPlatnosci, Kontrahent, Kontrahent2)
            {
                Definition = Definition,
                Rejestr = Rejestr,
                Rate = Rate,
                Pozycje = Pozycje
            };
            if (preserveCheck)
            {
                fa.IsChecked = IsChecked;
            }
            return fa;
        }

        /// <summary>
        /// Brutto z nagłówka porównywane z sumą zapisów.
        /// </summary>
        public override FakturaError SelfCheck()
        {
            FakturaError error = base.SelfCheck();
            return error != FakturaError.None ? error : CheckSum(Brutto);
        }

        /// <summary>
        /// VAT w PLN, którego dokument nie podał (równy VAT w walucie), przeliczany jest kursem.
        /// </summary>
        public void SetRate(RateSettings settings)
        {
            Rate = GetRate(settings);
            if (VatPLN == Vat && Rate.Value != 0 && Rate.Value != 1)
                VatPLN = Calculation.TwoDecimal(Vat * Rate.Value);
            Error = SelfCheck();
        }

        /// <summary>
        /// Jedna dekretacja dla nagłówka i wszystkich pozycji.
        /// </summary>
        public void ApplySchema(AccSchema schema)
        {
            Dekretacja = new Dekretacja(schema, Kontrahent.CheckZagr());
            foreach (Pozycja pozycja in Pozycje)
            {
                pozycja.Dekret = Dekretacja;
            }
        }

        /// <summary>
        /// Nagłówek dostaje domyślny schemat operacji; każda pozycja schemat, którego fraza
        /// występuje w jej opisie (wygrywa ostatni pasujący), a bez dopasowania domyślny.
        /// </summary>
        public void ApplySchemas(List<FASchema> schemas)
        {
            FASchema defaultSchema = schemas.FirstOrDefault(s => s.IsDefault && s.Operation == Operation);
            Dekretacja = new Dekretacja(defaultSchema, Kontrahent.CheckZagr());
            foreach (Pozycja pozycja in Pozycje)
            {
                FASchema schema = defaultSchema;
                foreach (FASchema toCheck in schemas)
                {
                    if ((toCheck.Phrase1 != "" && pozycja.Opis.Match(toCheck.Phrase1)) ||
                        (toCheck.Phrase2 != "" && pozycja.Opis.Match(toCheck.Phrase2)))
                    {
                        schema = toCheck;
                    }
                }
                pozycja.Dekret = new Dekretacja(schema, Kontrahent.CheckZagr());
            }
        }

        public bool IsDuplicate(List<FakDupShortcut> shortcuts)
        {
            return shortcuts.Any(s => Equals(s));
        }

        /// <summary>
        /// Dokument w bazie FK o tym samym numerze (nazwie), bez względu na wielkość liter, i tym
        /// samym NIP-ie kontrahenta (porównywane same cyfry, np. "PL 123-456-32-18" = "1234563218").
        /// </summary>
        public virtual bool Equals(FakDupShortcut shortcut)
        {
            return string.Equals((Kod ?? "").Trim(), (shortcut.FakShortCut ?? "").Trim(), StringComparison.OrdinalIgnoreCase)
                && Digits(Kontrahent?.NIP) == Digits(shortcut.FakNip);
        }

        private static string Digits(string text)
        {
            return new string((text ?? "").Where(char.IsDigit).ToArray());
        }
    }
}
