/*
 * Maps a deserialized KSeF invoice (Faktura) into the Faktura_FA model and picks an accounting
 * schema for the result. Map fills the fields in a fixed order. MapHeader sets Operation and
 * creates Rate before MapRate sets its value. MapPositions builds Pozycje before MapVatGroups
 * reads them to attach GTU codes or to fall back to per-line grouping. MapContractors then uses
 * Operation to decide which party becomes Kontrahent. Match works on the mapped values: sales are
 * matched by the invoice number, purchases by a score over document kind, MagType and a phrase in
 * the description or first line.
 */
using ImportJPK.DataModels;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using IntegratorKSeF.DataModels.AkceptujFakturyFtp.Models;
using IntegratorKSeF.DataModels.Dokumenty_JPK.Faktury;
using SchemaFa3;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public class Faktura_KSeF: Faktura_FA
    {
        public string KSeFNr { get; set; } = "";
        /// <summary>
        /// Set from FPSpecified in MapHeader, so it only records whether the FP element was present
        /// in the XML.
        /// </summary>
        public bool FP;
        /// <summary>
        /// Taken from the header's wersjaSchemy; stays "" when the header, form code or attribute
        /// is missing.
        /// </summary>
        public string schemaVersion = "";
        /// <summary>
        /// Source invoice for every Map step; it is set only by the single-argument constructor, so
        /// Map needs an instance built that way.
        /// </summary>
        protected readonly Faktura Faktura;
        private string acceptStatus = "nowy";
        public TRodzajFaktury RodzajFaktury { get; set; }
        public DateTime? DataWystawieniaKSeF { get; set; }
        public SchemaType SchemaType { get; set; }
        public string Xml;
        private string _opismerytoryczny = "";
        private int magType = 0; 
        /// <summary>
        /// The setter also raises the change for MagTypeTooltip, because the tooltip text is
        /// derived from magType.
        /// </summary>
        public int MagType { get => magType; 
            set { magType = value; OnPropertyChanged("MagType"); 
                     OnPropertyChanged("MagTypeTooltip"); } }
        public string MagTypeTooltip {
            // Values 1 to 3 show the MagWewTypes entry at that index, falling back to entry 0 when
            // the list is shorter; 0, negatives and 4 or more show entry 0, so MagType 2 gives
            // MagWewTypes[2].Name.
            get { if (magType < 4 && magType > 0) return Constants.MagWewTypes.ElementAtOrDefault<MagType>(magType)?.Name 
                        ?? Constants.MagWewTypes[0].Name; else return Constants.MagWewTypes[0].Name; } }
        public string OpisMerytoryczny { get => _opismerytoryczny; 
            set { _opismerytoryczny = value; OnPropertyChanged("OpisMerytoryczny"); } }
        public string AcceptStatus { get => acceptStatus; set { acceptStatus = value;
                                                     OnPropertyChanged("AcceptStatus"); } }
        public Faktura_KSeF() { }
        /// <summary>
        /// Throws ArgumentNullException on null so Map never runs without a source invoice.
        /// </summary>
        public Faktura_KSeF(Faktura Faktura) { this.Faktura = Faktura ?? throw new ArgumentNullException("Faktura"); }
        public void Map()
        {

            MapHeader(); MapDates();
            MapRate(); MapPositions();
            // With a zero total P_15, Zapisy is left as an empty list, so neither the P_13/P_14
            // groups nor the per-line fallback are built.
            if (Faktura.Fa.P_15 != 0) MapVatGroups();
            else Zapisy = new List<Zapis>();
            MapContractors();
        }
        public Faktura_KSeF(string kod, string waluta, List<Zapis> zapisy,
                        double brutto, Operation operation, DateTime? dataWyst, DateTime? dataOp,
                        DateTime? terminPlat, Kontrahent kontrahent, Kontrahent kontrahent2)
        : base(kod, waluta, zapisy, brutto, operation, dataWyst, dataOp, terminPlat, kontrahent, kontrahent2) { }

        /// <summary>
        /// Returns null when no schema passes; the initial score of -1 lets even a schema with no
        /// restrictions (score 0) be chosen for purchases.
        /// </summary>
        public override DocTypeSchema Match(List<DocTypeSchema> schemas)
        {
            DocTypeSchema result = null;
            int scoreBest = -1;

            // Pre-filter for Buy to save time
            if (Operation == Operation.Buy)
            {
                // The last DocTypes index counts as "any document kind" (see
                // hasDocTypeRestriction), so with five kinds, ID 4 always stays in the list
                // alongside the invoice's own kind.
                schemas = schemas.Where(s =>  s.DocTypeID == (int)RodzajFaktury || 
                                                  s.DocTypeID == Constants.DocTypes.Count - 1).ToList();
            }

            foreach (var s in schemas)
            {
                if (Operation == Operation.Sell)
                {
                    // A phrase containing %, _ or a [ ] pair is treated as a pattern for
                    // IsMathRegex; otherwise it must occur in the invoice number. Both sides are
                    // uppercased, so case is ignored. Each hit overwrites result, so the last
                    // matching schema in list order wins.
                    string phrase = s.Phrase.ToUpper();
                    if (phrase.Contains("%") || phrase.Contains("_") || (phrase.Contains("[") && phrase.Contains("]")))
                    {
                        if (RegexValidationRule.IsMathRegex(Kod.ToUpper(), s.Phrase.ToUpper()))
                        {
                            result = s; 
                        }
                    }
                    else
                    {
                        if (Kod.ToUpper().Contains(s.Phrase.ToUpper()))
                        {
                            result = s;
                        }
                    }
                }
                else
                {
                    int currentScore = 0;

                    // The last index of DocTypes or MagWewTypes and an empty phrase each mean "no
                    // restriction" for that criterion.
                    bool hasDocTypeRestriction = s.DocTypeID != (Constants.DocTypes.Count - 1);
                    bool hasMagTypeRestriction = s.MagTypeID != (Constants.MagWewTypes.Count - 1);
                    bool hasPhraseRestriction = !string.IsNullOrEmpty(s.Phrase);

                    // 1. Check Header Criteria (Mandatory if present)
                    if (hasDocTypeRestriction && s.DocTypeID != (int)RodzajFaktury)
                    {
                        continue;
                    }
                    if (hasMagTypeRestriction && s.MagTypeID != MagType)
                    {
                        continue;
                    }
                    
                    // Header Score
                    if (hasDocTypeRestriction && s.DocTypeID == (int)RodzajFaktury) currentScore++;
                    // Each restriction that is present and met adds one point, so the more
                    // specific schema wins. A schema fixing the document kind and a phrase scores
                    // 2 and beats one fixing only the kind (1).
                    if (hasMagTypeRestriction && s.MagTypeID == MagType) currentScore++;

                    // 2. Check Content Criteria (Phrase - Mandatory if present)
                    if (hasPhraseRestriction)
                    {
                        string phrase = s.Phrase.ToUpper();
                        string merytykaInvoice = OpisMerytoryczny.ToUpper();
                        // Assuming first position holds main description
                        string positionsInvoice = Pozycje.FirstOrDefault()?.Opis.ToUpper() ?? "";

                        // The phrase counts as matched if it hits either the descriptive text
                        // (OpisMerytoryczny) or the Opis of the first position, using the same
                        // pattern-or-substring rule as for sales.
                        bool contentMatch = false;
                        if (phrase.Contains("%") || phrase.Contains("_") || (phrase.Contains("[") && phrase.Contains("]")))
                        {
                            contentMatch = RegexValidationRule.IsMathRegex(merytykaInvoice, phrase) ||
                                           RegexValidationRule.IsMathRegex(positionsInvoice, phrase);
                        }
                        else
                        {
                            contentMatch = merytykaInvoice.Contains(phrase) || positionsInvoice.Contains(phrase);
                        }

                        if (!contentMatch) continue; // Fail if content doesn't match
                        currentScore++;
                    }

                    // 3. Update Best Match
                    if (currentScore > scoreBest)
                    {
                        // Strict > keeps the earlier schema on a tie.
                        scoreBest = currentScore;
                        result = s;
                    }
                }
            }
            return result;
        }

        public override bool Equals(FakDupShortcut shortcut) {
            // A null FakNumerKsef is compared as "", so it only matches an invoice whose KSeFNr is
            // also "".
            return (KSeFNr == (shortcut.FakNumerKsef ?? ""));
        }

        public virtual void MapHeader()
        {
            // Besides copying fields, this creates a fresh RatePresenter, so MapRate must run
            // afterwards or its value is lost.
            RodzajFaktury = Faktura.Fa.RodzajFaktury;
            this.SchemaType = Faktura.SchemaType;
            KSeFNr = Faktura.KSeFNr;
            Xml = Faktura.Xml;
            Operation = Faktura.Operation;
            Rate = new RatePresenter();
            Kod = Faktura.Fa.P_2;
            FP = Faktura.Fa.FPSpecified;
            Waluta = Faktura.Fa.KodWaluty.ToString();
            schemaVersion = Faktura.Naglowek?.KodFormularza?.wersjaSchemy ?? "";

            DataWystawienia = Faktura.Fa.P_1;
            // Uses the second dash-separated segment of the KSeF number as a yyyyMMdd date. A
            // number without a dash gives null, and a segment in another format makes ParseExact
            // throw FormatException.
            DataWystawieniaKSeF = KSeFNr.Split('-').Length > 1 
                    ? DateTime.ParseExact(KSeFNr.Split('-')[1], "yyyyMMdd", null) 
                    : (DateTime?)null;

            // The due date is the first payment term's Termin; without a payment section or terms,
            // it is the issue date P_1.
            TerminPlatnosci = Faktura.Fa.Platnosc?.TerminPlatnosci
                ?.FirstOrDefault()?.Termin ?? Faktura.Fa.P_1;

            // A missing or DateTime.MinValue due date becomes the issue date plus 14 days.
            if (TerminPlatnosci == null || TerminPlatnosci == DateTime.MinValue)
                TerminPlatnosci = DataWystawienia?.Add(new TimeSpan(14, 0, 0, 0));

            // Net is the decimal sum of every P_13 field, converted to double only at the end;
            // gross is P_15 directly.
            decimal netto = Faktura.Fa.P_13_1 +
                            Faktura.Fa.P_13_2 +
                            Faktura.Fa.P_13_3 +
                            Faktura.Fa.P_13_4 +
                            Faktura.Fa.P_13_5 +
                            Faktura.Fa.P_13_6_1 +
                            Faktura.Fa.P_13_6_2 +
                            Faktura.Fa.P_13_6_3 +
                            Faktura.Fa.P_13_7 +
                            Faktura.Fa.P_13_8 +
                            Faktura.Fa.P_13_9 +
                            Faktura.Fa.P_13_10 +
                            Faktura.Fa.P_13_11;
                      

            Netto = (double)netto;
            Brutto = (double)Faktura.Fa.P_15;
        }

        protected virtual void MapVatGroupsByPos()
        {
            // Groups lines that carry a Zapis by StawkaVAT and sums Netto, Vat and VatPLN in
            // decimal, then rounds to 2 places away from zero. For example, 10.125 and 5.000 give
            // 15.13. The distinct GTU codes are joined with commas.
            Zapisy = Pozycje.Where(p => p.Zapis != null)
                            .GroupBy(p => p.Zapis.StawkaVAT)
                            .Select(g => new Zapis((double)Math.Round(g.Sum(x => (decimal)x.Zapis.Netto),2,MidpointRounding.AwayFromZero), 
                            (double)Math.Round(g.Sum(x => (decimal)x.Zapis.Vat),2,MidpointRounding.AwayFromZero),
                            (double)Math.Round(g.Sum(x => (decimal)x.Zapis.VatPLN),2,MidpointRounding.AwayFromZero), g.Key,
                            string.Join(",", g.Select(a => a.GTU).Distinct()))).ToList();
        }
        protected virtual void MapDates()
        {
            // A period sets the operation date to its end P_6_Do, and a plain DateTime is used as
            // is; any other Item leaves DataOperacji unchanged.
            if (Faktura.Fa.Item is FakturaFAOkresFa)
            {
                DataOperacji = ((FakturaFAOkresFa)Faktura.Fa.Item).P_6_Do;
            }
            else if (Faktura.Fa.Item is DateTime dt)
            {
                DataOperacji = dt;
            }
        }
        protected virtual void MapRate()
        {
            // For a foreign currency, the rate is KursWalutyZ, else KursWalutyZK, else the first
            // line's KursWaluty, else 0; PLN always gets 1.
            if (Faktura.Fa.KodWaluty != TKodWaluty.PLN)
            {
                Rate.Value = Faktura.Fa.KursWalutyZ != 0 ? (double)Faktura.Fa.KursWalutyZ : 
                                     Faktura.Fa.KursWalutyZK != 0 ? (double)Faktura.Fa.KursWalutyZK :
                        (double)(Faktura.Fa.FaWiersz?.FirstOrDefault()?.KursWaluty ?? 0 );
            }
            else
            {
                Rate.Value = 1;
            }
        }
        protected virtual void MapPositions()
        {
            Pozycje = new List<Pozycja>();

            // A missing Faktura, Fa or FaWiersz yields an empty list; otherwise there is one
            // Pozycja per line, in XML order.
            foreach (var wiersz in Faktura?.Fa?.FaWiersz ?? Enumerable.Empty<FakturaFAFaWiersz>())
            {
                Pozycje.Add(CreateStandardPosition(wiersz));
            }
        }
        protected virtual void MapContractors()
        {
            // Podmiot1 is the seller and Podmiot2 the buyer. A missing Adres or
            // DaneIdentyfikacyjne makes the whole null-conditional chain, ToString included, pass
            // null.
            var supplier = new Kontrahent(
                Faktura.Podmiot1.Adres?.AdresL1,
                Faktura.Podmiot1.Adres?.AdresL2,
                Faktura.Podmiot1.DaneIdentyfikacyjne?.Nazwa,
                Faktura.Podmiot1.Adres?.KodKraju.ToString(),
                Faktura.Podmiot1.DaneIdentyfikacyjne?.NIP?.ToString());

            // The buyer's identifier comes from the choice arrays through BuyerId rather than a
            // fixed NIP field.
            var buyer = new Kontrahent(
                    Faktura.Podmiot2.Adres?.AdresL1,
                    Faktura.Podmiot2.Adres?.AdresL2,
                    Faktura.Podmiot2.DaneIdentyfikacyjne?.Nazwa,
                    Faktura.Podmiot2.Adres?.KodKraju.ToString(),
                    BuyerId(Faktura.Podmiot2.DaneIdentyfikacyjne?.Items, Faktura.Podmiot2.DaneIdentyfikacyjne?.ItemsElementName));

            // Kontrahent is always the other party: the seller on purchases, the buyer on sales.
            if (Operation == Operation.Buy)
            {
                Kontrahent = supplier;   // sprzedawca
                Kontrahent2 = buyer;     // nabywca
            }
            else
            {
                Kontrahent = buyer;      // nabywca
                Kontrahent2 = supplier;  // sprzedawca
            }
        }
        /// <summary>
        /// Uppercases the value and maps ZW back to lowercase "zw" so the keys equal the labels in
        /// vatRates; "oss" becomes "OSS", and null gives "".
        /// </summary>
        protected string NormalizeVat(object vat)
        {
            if (vat == null) return "";
            string s = vat.ToString().ToUpper();
            switch (s)
            {
                case "23": return "23";
                case "8": return "8";
                case "5": return "5";
                case "0": return "0";
                case "ZW": return "zw";
                case "WDT": return "WDT";
                case "EXP": return "EXP";
                case "NP": return "NP";
                case "OO": return "OO";
                case "MR": return "MR";
                default: return s;
            }
        }
        protected virtual void MapVatGroups()
        {
            var zapisy = new List<Zapis>();

            // Group labels are addressed by index below: 0–2 are the 23/8/5 rates, 3 is "0", 4
            // "zw", 5 "WDT", 6 "EXP", 7 "NP", 8 "OO", 9 "MR", 10 "4" and 11 "OSS".
            List<string> vatRates = new List<string>{ "23", "8", "5", "0", "zw", "WDT", "EXP", "NP", "OO", "MR", "4", "OSS" };
            // Only lines with a Zapis and a non-empty GTU are used. The normalized keys must be
            // distinct, or ToDictionary throws ArgumentException.
            var gtuDict = Pozycje.Where(p => p.Zapis != null && !string.IsNullOrEmpty(p.GTU)).GroupBy(p => p.Zapis.StawkaVAT)
                .ToDictionary(g => NormalizeVat(g.Key),
                    g => string.Join(",", g.Select(x => x.GTU).Distinct()));

            // Each call pairs net P_13_x with VAT P_14_x. The PLN VAT is P_14_xW when specified,
            // else P_14_x, and the GTU codes are looked up under the same label.
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_1 ?? 0, Faktura?.Fa?.P_14_1 ?? 0, vatRates[0], Faktura.Fa.P_14_1WSpecified ? Faktura.Fa.P_14_1W : Faktura.Fa.P_14_1,
                gtuDict.ContainsKey(vatRates[0]) ? gtuDict[vatRates[0]] : "" );
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_2 ?? 0, Faktura?.Fa?.P_14_2 ?? 0, vatRates[1], Faktura.Fa.P_14_2WSpecified ? Faktura.Fa.P_14_2W : Faktura.Fa.P_14_2,
                gtuDict.ContainsKey(vatRates[1]) ? gtuDict[vatRates[1]] : "");
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_3 ?? 0, Faktura?.Fa?.P_14_3 ?? 0, vatRates[2], Faktura.Fa.P_14_3WSpecified ? Faktura.Fa.P_14_3W : Faktura.Fa.P_14_3,
                gtuDict.ContainsKey(vatRates[2]) ? gtuDict[vatRates[2]] : "");
            // P_13_4 is the taxi flat rate (4%) and P_13_5 the OSS procedure, each under its own label.
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_4 ?? 0, Faktura?.Fa?.P_14_4 ?? 0, vatRates[10], Faktura.Fa.P_14_4WSpecified ? Faktura.Fa.P_14_4W : Faktura.Fa.P_14_4,
                gtuDict.ContainsKey(vatRates[10]) ? gtuDict[vatRates[10]] : "");
            // Passing 0 as the PLN VAT makes AddVatGroup reuse the VAT amount itself.
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_5 ?? 0, Faktura?.Fa?.P_14_5 ?? 0, vatRates[11], 0,
                gtuDict.ContainsKey(vatRates[11]) ? gtuDict[vatRates[11]] : "");
            // P_13_6_1 is posted under the "0" rate and P_13_7 under "zw".
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_6_1 ?? 0, 0, vatRates[3], 0,
                gtuDict.ContainsKey(vatRates[3]) ? gtuDict[vatRates[3]] : "");
            // These groups carry net only, with VAT 0, so each appears only when its P_13 field is
            // non-zero.
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_6_2 ?? 0, 0, vatRates[5], 0,
                gtuDict.ContainsKey(vatRates[5]) ? gtuDict[vatRates[5]] : "");
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_6_3 ?? 0, 0, vatRates[6], 0,
                gtuDict.ContainsKey(vatRates[6]) ? gtuDict[vatRates[6]] : "");
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_7 ?? 0, 0, vatRates[4], 0,
                gtuDict.ContainsKey(vatRates[4]) ? gtuDict[vatRates[4]] : "");
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_8 ?? 0, 0, vatRates[7], 0,
                gtuDict.ContainsKey(vatRates[7]) ? gtuDict[vatRates[7]] : "");
            // P_13_8 and P_13_9 both go under "NP" and produce two separate entries rather than
            // one summed entry.
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_9 ?? 0, 0, vatRates[7], 0,
                gtuDict.ContainsKey(vatRates[7]) ? gtuDict[vatRates[7]] : "");
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_10 ?? 0, 0, vatRates[8], 0,
                gtuDict.ContainsKey(vatRates[8]) ? gtuDict[vatRates[8]] : "");
            AddVatGroup(zapisy, Faktura?.Fa?.P_13_11 ?? 0, 0, vatRates[9], 0,
                gtuDict.ContainsKey(vatRates[9]) ? gtuDict[vatRates[9]] : "");

            Zapisy = zapisy;

            // When every P_13/P_14 pair was zero, the list is replaced with groups built from the
            // invoice lines.
            if (zapisy.Count == 0) MapVatGroupsByPos();
        }

        protected void AddVatGroup(List<Zapis> zapisy, decimal netto, decimal vat, string stawka, decimal vatPLN = 0, string gtu = "")
        {
            // A group is skipped only when both net and VAT are zero. Values are rounded to 2
            // places away from zero, e.g. 100.005 becomes 100.01, and a zero vatPLN falls back to
            // the rounded VAT.
            if (netto == decimal.Zero && vat == decimal.Zero) return;

            zapisy.Add(new Zapis((double)Math.Round(netto, 2, MidpointRounding.AwayFromZero), 
                                 (double)Math.Round(vat, 2, MidpointRounding.AwayFromZero),
                                vatPLN != decimal.Zero ? (double)Math.Round(vatPLN, 2, MidpointRounding.AwayFromZero) : (double)Math.Round(vat, 2, MidpointRounding.AwayFromZero), stawka, gtu));
        }
        protected Pozycja CreateStandardPosition(FakturaFAFaWiersz wiersz)
        {
            // The last argument is true when the line states a gross amount (P_11A or P_9B),
            // matching the first two branches of GetGrossValue.
            return new Pozycja(
                        wiersz.P_7,
                        GetUnit(wiersz),
                        GetQuantity(wiersz),
                        GetUnitPrice(wiersz),
                        GetGrossValue(wiersz),
                        VatRate(wiersz.P_12, wiersz.P_12Specified),
                        XmlEnumValue(wiersz.GTU, wiersz.GTUSpecified),
                        wiersz.P_11ASpecified || wiersz.P_9BSpecified
            );
        }


        protected double GetGrossValue(FakturaFAFaWiersz wiersz)
        {
            // Prefers P_11A; otherwise gross unit price times quantity, with quantity 0 taken as 1
            // (12.30 × 3 = 36.90); otherwise P_11.
            if (wiersz.P_11ASpecified)
                return (double)wiersz.P_11A;

            if (wiersz.P_9BSpecified)
                return (double)(wiersz.P_9B * (wiersz.P_8B == 0 ? 1 : wiersz.P_8B));

            return (double)wiersz.P_11; // fallback
        }

        /// <summary>
        /// Value written in the XML ([XmlEnum], e.g. "0 KR" for Item0KR); "" when the element is absent.
        /// </summary>
        protected static string XmlEnumValue(Enum value, bool specified)
        {
            if (!specified) return "";
            // Looks up the enum member's XmlEnumAttribute by reflection; a member without one
            // returns its C# name.
            var attr = value.GetType().GetField(value.ToString())?
                .GetCustomAttributes(typeof(System.Xml.Serialization.XmlEnumAttribute), false).FirstOrDefault() as System.Xml.Serialization.XmlEnumAttribute;
            return attr?.Name ?? value.ToString();
        }

        /// <summary>
        /// Line rate as the VAT groups name it: "0 KR" is "0", "0 WDT" "WDT", "0 EX" "EXP", "np I"/"np II" "NP".
        /// </summary>
        protected static string VatRate(Enum p12, bool specified)
        {
            string rate = XmlEnumValue(p12, specified);
            // Other values, such as "23" or "zw", pass through unchanged, and an unspecified rate
            // gives "".
            switch (rate)
            {
                case "0 KR": return "0";
                case "0 WDT": return "WDT";
                case "0 EX": return "EXP";
                case "np I":
                case "np II": return "NP";
                default: return rate;
            }
        }

        /// <summary>
        /// Buyer's identifier picked by its element name (NIP, NrVatUE or NrID); "" for BrakID.
        /// </summary>
        protected static string BuyerId<T>(object[] items, T[] names)
        {
            // Walks both arrays up to the shorter length and returns the first NIP, NrVatUE or
            // NrID item. A null item there returns null; with no such entry the result is "".
            for (int i = 0; i < (items?.Length ?? 0) && i < (names?.Length ?? 0); i++)
            {
                string name = names[i].ToString();
                if (name == "NIP" || name == "NrVatUE" || name == "NrID")
                    return items[i]?.ToString();
            }
            return "";
        }

        protected string GetUnit(FakturaFAFaWiersz wiersz)
        {
            // An empty or null unit becomes "szt".
            return string.IsNullOrEmpty(wiersz.P_8A)
                ? "szt"
                : wiersz.P_8A;
        }

        protected string GetQuantity(FakturaFAFaWiersz wiersz)
        {
            // A zero quantity becomes "1"; other values use decimal.ToString, so the decimal
            // separator follows the current culture.
            return wiersz.P_8B == 0
                ? "1"
                : wiersz.P_8B.ToString();
        }

        protected string GetUnitPrice(FakturaFAFaWiersz wiersz)
        {
            // Uses P_9B whenever it is non-zero; otherwise P_9A, even when that is also 0.
            if (wiersz.P_9B != 0)
                return wiersz.P_9B.ToString();

            return wiersz.P_9A.ToString();
        }


    }
}
