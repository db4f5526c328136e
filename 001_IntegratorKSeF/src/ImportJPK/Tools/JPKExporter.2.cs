using DocumentFormat.OpenXml;
using HtmlAgilityPack;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.XMLDataModels;
using Kontrahenci_JPK;
using NReco.PdfGenerator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using System.Text.Json;
using ImportJPK.Tools;
using System.Net.Http;

namespace ImportJPK.Tools
{
    public partial class JPKExporter
    {
        /// <summary>
        /// Builds one accounting entry from a stock document: a single debit line for the whole
        /// value and one or more credit lines. Returns true only when the entry was accepted with a
        /// non-zero result; any exception is caught and returned as false.
        /// </summary>
        public async Task<bool> MAGExport(Magazyn magazyn)
        {           
            try
            {
                int pozKh = 0;
                int stronaWn = 0;
                int stronaMa = 1;

                DateTime dataTransakcji = Convert.ToDateTime(magazyn.Date);
                DateTime okres;
                if (magazyn.OkresVatWg == OkresVatWg.DatyOperacji) okres = magazyn.OperationDate.Value;
                else
                {
                    okres = magazyn.Date;
                }

                if (magazyn.Definition == null) return false;

                DK.Value["skrot"] = magazyn.Definition.Shortcut;
                DK.Value["nazwa"] = magazyn.Kod;
                DK.Value["rokId"] = Settings.YearID;
                DK.Value["DataDok"] = magazyn.Date;
                DK.Value["DataOper"] = magazyn.OperationDate;
                DK.Value["kontrahent"] = pozKh;
                DK.Value["datawpr"] = Settings.DataWprowadzenia;
                DK.Value["dataOkr"] = okres;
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
                // With NegVals set, a negative value is posted as its absolute amount, so -150
                // becomes 150. Without it the sign is kept.
                DK.Grupa.Zapis.Value["kwota"] = (magazyn.Value < 0 && magazyn.NegVals ? -magazyn.Value : magazyn.Value).ToString();
                DK.Grupa.Zapis.Value["zapisRownolegly"] = 0;
                DK.Grupa.Zapis.Value["strona"] = stronaWn;
                if (magazyn.Dekretacja == null) return false;
                // Every "x" in the gross account is replaced with the contractor position, which
                // is always 0 here, so "202-x" becomes "202-0".
                DK.Grupa.Zapis.Konto = magazyn.Dekretacja.KontoBrutto.Replace("x", pozKh.ToString());

                DK.Grupa.Zapis.Transakcja.Insert();
                // The payment term is the document date plus 14 days, so 2024-03-10 gives
                // "2024-03-24".
                DK.Grupa.Zapis.Transakcja.Value["termin"] = dataTransakcji.Add(new TimeSpan(14,0,0,0)).ToString("yyyy-MM-dd");

                ImportJPK.DataModels.Dokumenty_JPK.PozycjaMAG poz = null;

                if (magazyn.Pozycje.Count > 0)
                {
                    poz = magazyn.Pozycje.First();
                }

                // A single credit line for the whole value is used when export is set to follow
                // the header or when the document has no items. Otherwise each item gets its own
                // credit line.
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
                        // Each item is posted on its own net account. The debit still carries the
                        // header value, so the entry balances only when the item values add up to
                        // it.
                        DK.Grupa.Zapis.Value["kwota"] = (pozycja.Wartosc < 0 && magazyn.NegVals ? -pozycja.Wartosc : pozycja.Wartosc).ToString();
                        DK.Grupa.Zapis.Value["zapisRownolegly"] = 0;
                        DK.Grupa.Zapis.Value["strona"] = stronaMa;
                        DK.Grupa.Zapis.Konto = pozycja.Dekretacja.KontoNetto;
                        DK.Grupa.Zapis.Value["opis"] = pozycja.NazwaTowaru;
                    }
                }
                int result = 0;  //Wywołanie exportu dekretu i pobranie kodu błedu
                int ErrorsCount = 0;
                // The insert runs on a worker thread so the caller is not blocked. The error list
                // is read inside the same task, right after the insert.
                await Task.Factory.StartNew(() =>
                {
                    result = DK.insert();
                    ErrorsCount = DKErrors.Count();
                });
                List<SymfoniaError> Errors = new List<SymfoniaError>();
                magazyn.Warnings = magazyn.Errors = 0;
                for (int i = 0; i < ErrorsCount; i++)
                {
                    String ErrDesc = DKErrors.Description(i);
                    int ErrorLevel = DKErrors.Type(i);
                    var err = new SymfoniaError(ErrDesc, ErrorLevel);
                    // Levels 0 and 1 count as warnings and level 2 as an error. Any other level is
                    // still recorded in the message list but is not counted.
                    if (ErrorLevel == 0 || ErrorLevel == 1) magazyn.Warnings++;
                    else if (ErrorLevel == 2) magazyn.Errors++;
                    Errors.Add(err);
                }
                magazyn.SymfoniaExportErrorMessages = Errors;
                // The entry is cleared only after its errors have been read, so the next export
                // starts empty.
                DK.clear();
                return result != 0;
            }
            catch (Exception ex)
            {
                magazyn.Errors = 0;
                // Errors is set to 2 so that a critical failure reads as an error count.
                magazyn.Errors += 2;
                magazyn.SymfoniaExportErrorMessages = new List<SymfoniaError>() {new SymfoniaError("Blad krytyczny: " + ex.Message + "\n\t", 1)};
                return false;
            }
        }
    }
}
