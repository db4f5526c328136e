/*
 * Turns warehouse documents and invoices from JPK_FA, JPK_V7M, KSeF and Fakturownia into
 * accounting documents. Each export fills header values on DK and inserts a group whose first
 * entry is the contractor (gross) account with a payment transaction, followed by counter-entries.
 * It then runs DK.insert() on a worker task and copies the DKErrors entries onto the source object
 * as SymfoniaError lists. DK and DKErrors are shared by every call and cleared after each attempt,
 * including on exceptions, so one export must finish before the next begins. The docs set collects
 * (Kod, NIP) pairs of invoices sent successfully so that later calls treat them as duplicates.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.XMLDataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Fakturownia;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;

namespace ImportJPK.Tools
{
    public partial class JPKExporter
    {
        /// <summary>
        /// Debits KontoBrutto with the whole value and adds a transaction due 14 days after Date.
        /// It then credits KontoNetto once for the header, or once per position when exporting by
        /// positions. Returns true when DK.insert() returns nonzero and tallies warnings and errors
        /// on magazyn.
        /// </summary>
        public async Task<bool> MAGExport(Magazyn magazyn)
        {           
            try
            {
                // The contractor position is fixed at 0, so the header's kontrahent is 0 and the
                // "x" in KontoBrutto becomes "0".
                int pozKh = 0;
                int stronaWn = 0;
                int stronaMa = 1;

                DateTime dataTransakcji = Convert.ToDateTime(magazyn.Date);
                DateTime okres;
                // With DatyOperacji, OperationDate.Value throws when OperationDate is null, and
                // the catch then reports a critical error.
                if (magazyn.OkresVatWg == OkresVatWg.DatyOperacji) okres = magazyn.OperationDate.Value;
                else
                {
                    okres = magazyn.Date;
                }

                // Nothing has been written to DK yet, so returning false here needs no clear.
                if (magazyn.Definition == null) return false;

                DK.Value["skrot"] = magazyn.Definition.Shortcut;
                DK.Value["nazwa"] = magazyn.Kod;
                DK.Value["rokId"] = Settings.YearID;
                DK.Value["DataDok"] = magazyn.Date;
                DK.Value["DataOper"] = magazyn.OperationDate;
                DK.Value["kontrahent"] = pozKh;
                DK.Value["datawpr"] = Settings.DataWprowadzenia;
                DK.Value["dataOkr"] = okres;
                // Builds tresc as Shortcut, the invoice number when present, and then the first
                // item's name, or the description when there are no positions. For example,
                // Shortcut "PZ", an empty FaNumber and first item "Bolt" give "PZ / Bolt".
                if (magazyn.Pozycje.Count > 0)
                {
                    if (magazyn.FaNumber == "")
                        DK.Value["tresc"] = magazyn.Definition.Shortcut + " / " + magazyn.Pozycje.First().NazwaTowaru;
                    else
                        DK.Value["tresc"] = magazyn.Definition.Shortcut + " / " + magazyn.FaNumber + " / " + magazyn.Pozycje.First().NazwaTowaru;
                }
                else
                {
                    if (magazyn.FaNumber == "")
                        DK.Value["tresc"] = magazyn.Definition.Shortcut + " / " + magazyn.Description;
                    else
                        DK.Value["tresc"] = magazyn.Definition.Shortcut + " / " + magazyn.FaNumber + " / " + magazyn.Description;
                }
                DK.Grupa.Insert();
                DK.Grupa.Rozbicie = 0;
                // With NegVals a negative value is flipped, so -150.5 is written as 150.5; without
                // NegVals the sign stays.
                DK.Grupa.Zapis.Value["kwota"] = (magazyn.Value < 0 && magazyn.NegVals ? -magazyn.Value : magazyn.Value).ToString();
                DK.Grupa.Zapis.Value["zapisRownolegly"] = 0;
                DK.Grupa.Zapis.Value["strona"] = stronaWn;
                // The group has already been started, so DK.clear() discards the partial document
                // before returning false.
                if (magazyn.Dekretacja == null) { DK.clear(); return false; }
                DK.Grupa.Zapis.Konto = magazyn.Dekretacja.KontoBrutto.Replace("x", pozKh.ToString());

                DK.Grupa.Zapis.Transakcja.Insert();
                // The due date is 14 days after the document date, formatted as year-month-day.
                DK.Grupa.Zapis.Transakcja.Value["termin"] = dataTransakcji.Add(new TimeSpan(14,0,0,0)).ToString("yyyy-MM-dd");

                ImportJPK.DataModels.Dokumenty_JPK.PozycjaMAG poz = null;

                if (magazyn.Pozycje.Count > 0)
                {
                    poz = magazyn.Pozycje.First();
                }

                // Header mode, or a document with no positions, gives one credit entry for the
                // full value. Otherwise each position gets its own credit entry with its own
                // value, on the KontoNetto of that position's Dekretacja.
                if (Settings.ExportWg == ExportWg.Naglowka || poz == null)
                {
                    DK.Grupa.Zapis.Insert();
                    DK.Grupa.Zapis.Value["kwota"] = (magazyn.Value < 0 && magazyn.NegVals ? -magazyn.Value : magazyn.Value).ToString();
                    DK.Grupa.Zapis.Value["zapisRownolegly"] = 0;
                    DK.Grupa.Zapis.Value["strona"] = stronaMa;
                    DK.Grupa.Zapis.Konto = magazyn.Dekretacja.KontoNetto;
                    DK.Grupa.Zapis.Value["opis"] = magazyn.Description;
                }
                else
                {
                    foreach (var pozycja in magazyn.Pozycje)
                    {
                        DK.Grupa.Zapis.Insert();
                        DK.Grupa.Zapis.Value["kwota"] = (pozycja.Wartosc < 0 && magazyn.NegVals ? -pozycja.Wartosc : pozycja.Wartosc).ToString();
                        DK.Grupa.Zapis.Value["zapisRownolegly"] = 0;
                        DK.Grupa.Zapis.Value["strona"] = stronaMa;
                        DK.Grupa.Zapis.Konto = pozycja.Dekretacja.KontoNetto;
                        DK.Grupa.Zapis.Value["opis"] = pozycja.NazwaTowaru;
                    }
                }
                int result = 0;  //Wywołanie exportu dekretu i pobranie kodu błedu
                int ErrorsCount = 0;
                // The insert and the error count run together on one task, so the errors read
                // belong to this insert.
                await Task.Factory.StartNew(() =>
                {
                    result = DK.insert();
                    ErrorsCount = DKErrors.Count();
                });
                List<SymfoniaError> Errors = new List<SymfoniaError>();
                // Counters are reset before the tally. Levels 0 and 1 count as warnings and level
                // 2 as an error; any other level is only kept in the list. For example, levels 0,
                // 2, 2 give Warnings 1 and Errors 2.
                magazyn.Warnings = magazyn.Errors = 0;
                for (int i = 0; i < ErrorsCount; i++)
                {
                    String ErrDesc = DKErrors.Description(i);
                    int ErrorLevel = DKErrors.Type(i);
                    var err = new SymfoniaError(ErrDesc, ErrorLevel);
                    if (ErrorLevel == 0 || ErrorLevel == 1) magazyn.Warnings++;
                    else if (ErrorLevel == 2) magazyn.Errors++;
                    Errors.Add(err);
                }
                magazyn.SymfoniaExportErrorMessages = Errors;
                // Clearing after every attempt lets the next export start from an empty DK.
                DK.clear();
                return result != 0;
            }
            catch (Exception ex)
            {
                // DK may be half filled when the exception is thrown, so it is cleared. The result
                // is Errors equal to 2 and one level-2 message carrying the exception text.
                DK.clear();
                magazyn.Errors = 0;
                magazyn.Errors += 2;
                magazyn.SymfoniaExportErrorMessages = new List<SymfoniaError>() {new SymfoniaError("Blad krytyczny: " + ex.Message + "\n\t", 2)};
                return false;
            }
        }

        /// <summary>
        /// JPK_FA passes its positions and no KSeF number, and passes no receipt date, so a
        /// DatyWplywu period falls back to the issue date.
        /// </summary>
        public Task<bool> FAExport(Faktura_FA faktura) =>
            FakturaExport(faktura, faktura.Pozycje, faktura.Rate, "", faktura.DataWystawienia, null);

        /// <summary>
        /// V7M passes no positions, so the net amount always goes in one header entry. The document
        /// date is the issue date, or the receipt date when the issue date is null.
        /// </summary>
        public Task<bool> V7Export(Faktura_V7M faktura) =>
            FakturaExport(faktura, null, faktura.Rate, faktura.KSeFNr, faktura.DataWystawienia ?? faktura.DataWplywu, faktura.DataWplywu);

        /// <summary>
        /// KSeF passes its positions and KSeF number, and its KSeF issue date fills the
        /// receipt-date slot that a DatyWplywu period uses.
        /// </summary>
        public Task<bool> KSeFExport(IntegratorKSeF.DataModels.KSeF2._0.Invoices.Faktura_KSeF faktura) =>
            FakturaExport(faktura, faktura.Pozycje, faktura.Rate, faktura.KSeFNr, faktura.DataWystawienia, faktura.DataWystawieniaKSeF);

        /// <summary>
        /// Sends the invoice as a JPK_FA invoice built from it and copies the status and messages back.
        /// </summary>
        public async Task<bool> FakturowniaExport(FakturowniaFaktura faktura)
        {
            // Status and messages are copied back so that the caller reads the outcome from the
            // Fakturownia object itself.
            Faktura_FA fa = faktura.ToFaInvoice(faktura.issue_date_datetime);
            bool wynik = await FAExport(fa);
            faktura.SymfoniaExportErrorMessages = fa.SymfoniaExportErrorMessages;
            faktura.ExportStatus = fa.ExportStatus;
            return wynik;
        }

        /// <summary>
        /// True when the duplicate search found the invoice in the accounting database.
        /// </summary>
        private bool IsDuplicate(Faktura faktura) => faktura is Faktura_FA fa ? fa.IsDuplicate(Shortcuts)
            : Shortcuts.Any(s => s.FakShortCut == faktura.Kod && s.FakNip == faktura.Kontrahent.NIP);

        /// <summary>
        /// Builds one accounting document from an invoice: the contractor account for the gross
        /// amount with its payment transaction, the net amount per position (export by positions)
        /// or for the header, the VAT per rate, parallel entries when the schema has them, and VAT
        /// register entries when ExportRej is set. Amounts go in PLN at the given rate. An invoice
        /// found by the duplicate search is marked Duplicate, one with an error (beyond the
        /// permissible difference) is reported and not sent; without a definition or an account
        /// assignment it fails with no message, as in MAGExport.
        /// </summary>
        private async Task<bool> FakturaExport(Faktura faktura, List<Pozycja> pozycje, RatePresenter rate, string ksefNr, DateTime? dataDok, DateTime? dataWplywu)
        {
            try
            {
                // Clearing first means an early false return, for example on a missing definition,
                // does not show messages from an earlier attempt.
                faktura.SymfoniaExportErrorMessages = null;
                // The duplicate check runs only once Shortcuts is loaded. docs also catches
                // invoices this exporter has already sent, which are added to it after a
                // successful insert at the end.
                if (Shortcuts != null && (IsDuplicate(faktura) || docs.Contains((faktura.Kod, faktura.Kontrahent.NIP))))
                {
                    faktura.ExportStatus = FakturaStatus.Duplicate;
                    return false;
                }
                // From here on every false return leaves Failed; only a nonzero insert result
                // turns the status into Success.
                faktura.ExportStatus = FakturaStatus.Failed;
                // An LTpermissible error still lets the invoice through, as does None.
                if (faktura.Error != FakturaError.None && faktura.Error != FakturaError.LTpermissible)
                {
                    faktura.SymfoniaExportErrorMessages = new List<SymfoniaError>() { new SymfoniaError("Dokument nie został wysłany, błąd dokumentu: " + faktura.Error, 2) };
                    return false;
                }
                if (faktura.Definition == null || faktura.Dekretacja == null) return false;

                // A foreign invoice without a rate has stopped at SelfCheck (InvalidRate), so a
                // missing rate here is a PLN invoice.
                double kurs = rate?.Value > 0 ? rate.Value : 1;
                // When no position is found and AlwaysCreateKont is set, the contractor is
                // created. Otherwise a value of 0 or below replaces the "x" in the account.
                int pozKh = GetPozKh(faktura.Kontrahent);
                if (pozKh <= 0 && Settings.AlwaysCreateKont) pozKh = AddKontrahent(faktura.Kontrahent);
                // A sale puts the contractor on the debit side (0) and the rest on the credit side
                // (1); a purchase swaps them.
                int stronaKh = faktura.Operation == Operation.Sell ? 0 : 1;
                // DatyOperacji takes DataOperacji and DatyWplywu takes dataWplywu, each falling
                // back to dataDok; any other setting uses dataDok.
                DateTime? okres = faktura.OkresVatWg == OkresVatWg.DatyOperacji ? faktura.DataOperacji ?? dataDok
                                : faktura.OkresVatWg == OkresVatWg.DatyWplywu ? dataWplywu ?? dataDok : dataDok;
                // The due date falls back to the document date and is null when both are null.
                string termin = (faktura.TerminPlatnosci ?? dataDok)?.ToString("yyyy-MM-dd");

                var netto = new List<(string Konto, double Kwota, string Opis)>();
                // Each net amount is converted to PLN and rounded to two decimals, so 100.00 at a
                // rate of 4.3215 gives 432.15. A position without its own Dekret uses the
                // invoice's account assignment.
                if (Settings.ExportWg == ExportWg.Pozycji && pozycje?.Count > 0)
                    foreach (Pozycja pozycja in pozycje)
                        netto.Add(((pozycja.Dekret ?? faktura.Dekretacja).KontoNetto, Calculation.TwoDecimal(pozycja.Zapis.Netto * kurs), pozycja.Opis));
                else
                    netto.Add((faktura.Dekretacja.KontoNetto, Calculation.TwoDecimal(faktura.Netto * kurs), faktura.Description));
                // One VAT line per record with nonzero VatPLN, all on KontoVAT. VatPLN is already
                // in PLN, so it is not multiplied by the rate.
                var vat = faktura.Zapisy.Where(z => z.VatPLN != 0).Select(z => (faktura.Dekretacja.KontoVAT, z.VatPLN, "VAT " + z.StawkaDesc)).ToList();
                // The gross amount below is this rounded net sum plus the VAT lines, so the debit
                // equals the sum of the credit lines. For example, 432.15 plus 99.39 gives 531.54.
                double sumaNetto = Calculation.TwoDecimal(netto.Sum(z => z.Kwota));

                DK.Value["skrot"] = faktura.Definition.Shortcut;
                DK.Value["nazwa"] = faktura.Kod;
                DK.Value["rokId"] = Settings.YearID;
                DK.Value["DataDok"] = dataDok;
                DK.Value["DataOper"] = faktura.DataOperacji ?? dataDok;
                DK.Value["kontrahent"] = pozKh;
                DK.Value["datawpr"] = Settings.DataWprowadzenia;
                DK.Value["dataOkr"] = okres;
                DK.Value["tresc"] = faktura.Description;
                DK.Value["waluta"] = faktura.Waluta;
                DK.Value["kurs"] = kurs;
                DK.Value["numerKsef"] = ksefNr;
                DK.Grupa.Insert();
                // Rozbicie is 1 only when the account assignment sets DivBrutto.
                DK.Grupa.Rozbicie = faktura.Dekretacja.DivBrutto ? 1 : 0;
                DK.Grupa.Zapis.Value["kwota"] = Calculation.TwoDecimal(sumaNetto + vat.Sum(z => z.VatPLN));
                DK.Grupa.Zapis.Value["zapisRownolegly"] = 0;
                DK.Grupa.Zapis.Value["strona"] = stronaKh;
                DK.Grupa.Zapis.Konto = faktura.Dekretacja.KontoBrutto.Replace("x", pozKh.ToString());
                DK.Grupa.Zapis.Value["opis"] = faktura.Description;
                DK.Grupa.Zapis.Transakcja.Insert();
                DK.Grupa.Zapis.Transakcja.Value["termin"] = termin;
                foreach (var (konto, kwota, opis) in netto.Concat(vat))
                {
                    DK.Grupa.Zapis.Insert();
                    DK.Grupa.Zapis.Value["kwota"] = kwota;
                    DK.Grupa.Zapis.Value["zapisRownolegly"] = 0;
                    // Counter-entries go on the side opposite the contractor, so 0 becomes 1 and 1
                    // becomes 0.
                    DK.Grupa.Zapis.Value["strona"] = 1 - stronaKh;
                    DK.Grupa.Zapis.Konto = konto;
                    DK.Grupa.Zapis.Value["opis"] = opis;
                }
                // Parallel entries carry the net amount on both parallel accounts.
                var rownolegle = faktura.Dekretacja.ParallelAcc;
                if (rownolegle != null)
                {
                    // Posts two entries, on side 0 and side 1, each for sumaNetto. Either one may
                    // open its own transaction with the same due date.
                    foreach (var (strona, konto, nowaTransakcja) in new[] { (0, rownolegle.Strona0, rownolegle.NewTransaction0), (1, rownolegle.Strona1, rownolegle.NewTransaction1) })
                    {
                        DK.Grupa.Zapis.Insert();
                        DK.Grupa.Zapis.Value["kwota"] = sumaNetto;
                        DK.Grupa.Zapis.Value["zapisRownolegly"] = 1;
                        DK.Grupa.Zapis.Value["strona"] = strona;
                        DK.Grupa.Zapis.Konto = konto.Replace("x", pozKh.ToString());
                        DK.Grupa.Zapis.Value["opis"] = faktura.Description;
                        if (nowaTransakcja)
                        {
                            DK.Grupa.Zapis.Transakcja.Insert();
                            DK.Grupa.Zapis.Transakcja.Value["termin"] = termin;
                        }
                    }
                }
                // Register entries are one per record, including records with zero VAT, which the
                // VAT account lines leave out.
                if (Settings.ExportRej && faktura.Rejestr != null)
                {
                    foreach (Zapis zapis in faktura.Zapisy)
                    {
                        DK.Rejestr.Insert();
                        DK.Rejestr.Value["rejestr"] = faktura.Rejestr.ID;
                        DK.Rejestr.Value["stawka"] = zapis.StawkaVAT;
                        DK.Rejestr.Value["netto"] = Calculation.TwoDecimal(zapis.Netto * kurs);
                        DK.Rejestr.Value["vat"] = zapis.VatPLN;
                        DK.Rejestr.Value["okres"] = okres;
                    }
                }

                int result = 0;
                int ErrorsCount = 0;
                await Task.Factory.StartNew(() =>
                {
                    result = DK.insert();
                    ErrorsCount = DKErrors.Count();
                });
                List<SymfoniaError> Errors = new List<SymfoniaError>();
                // Every message keeps its type; unlike MAGExport, no warning or error counts are
                // tallied here.
                for (int i = 0; i < ErrorsCount; i++)
                {
                    Errors.Add(new SymfoniaError(DKErrors.Description(i), DKErrors.Type(i)));
                }
                faktura.SymfoniaExportErrorMessages = Errors;
                DK.clear();
                // Only a nonzero result marks Success and records (Kod, NIP) in docs.
                if (result == 0) return false;
                faktura.ExportStatus = FakturaStatus.Success;
                docs.Add((faktura.Kod, faktura.Kontrahent.NIP));
                return true;
            }
            catch (Exception ex)
            {
                // Clears any partial document and sets Failed with one level-2 message carrying
                // the exception text.
                DK.clear();
                faktura.ExportStatus = FakturaStatus.Failed;
                faktura.SymfoniaExportErrorMessages = new List<SymfoniaError>() { new SymfoniaError("Blad krytyczny: " + ex.Message + "\n\t", 2) };
                return false;
            }
        }
    }
}
