/*
 * Holds the invoices of one JPK_FA file in two lists: FakturyPelne is the full set, and
 * FakturyPrzefiltrowane is the current view that almost every other method reads or changes.
 * GetSearchResult rebuilds that view from the full list. It uses SearchOptions, a NIP-presence
 * filter and the static FKImportDateFilters, and it unchecks invoices that were hidden by the
 * previous view. The Apply* methods then push exchange rates, posting schemas and export settings
 * to each visible invoice. ApplySettings runs its steps in a fixed order: descriptions and VAT
 * period first, then default definitions and registers chosen by the sign of Netto, then
 * per-invoice DocTypeSchema overrides. Because the constructor sets only the filtered list,
 * FakturyPelne must be assigned before GetSearchResult is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;

namespace ImportJPK.DataModels.Dokumenty_JPK.Dokumenty
{
    public class JPKHeader
    {
        public string SystemCode { get; set; }
        public string SchemaVersion { get; set; }
        public string OfficeCode { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int? Year { get; set; }
        public int? Month { get; set; }
        public string Path { get; set; } = "";
        public string DokType { get; set; } = "";
        public string Version { get; set; } = "";
        /// <summary>
        /// Number of documents declared for the file; CzyIloscDokOgraniczonaLimitem compares it
        /// with LimitZLicencji.
        /// </summary>
        public int Count { get; set; } = 0;
        public string JPKNIP { get; set; } = "";
    }

    public class JPK_FA : JPKDocument
    {
        public List<Faktura_FA> FakturyPelne { get; set; }
        public List<Faktura_FA> FakturyPrzefiltrowane { get; set; }
        public int LimitZLicencji { get; set; }

        /// <summary>
        /// Only the filtered list and the limit are set here; FakturyPelne is left for the caller
        /// to assign.
        /// </summary>
        public JPK_FA(JPKHeader header, List<Faktura_FA> faktury, int limit) : base(header, JPKType.FA) 
        {
            FakturyPrzefiltrowane = faktury;
            LimitZLicencji = limit;
        }

        /// <summary>
        /// True only when LimitZLicencji is nonzero and below Header.Count. For example, a limit of
        /// 50 with Count 80 gives true, while a limit of 0 gives false for any Count.
        /// </summary>
        public bool CzyIloscDokOgraniczonaLimitem
        {
            get
            {
                if(LimitZLicencji == 0)
                {
                    return false;
                }
                else
                {
                    return LimitZLicencji < Header.Count;
                }
            }
        }

        /// <summary>
        /// Builds a new JPK_FA from per-invoice copies of the filtered list and shares the same
        /// Header object. Check(true) then sets IsChecked on every copy, whatever state the copy
        /// carried. The copy's FakturyPelne is not set.
        /// </summary>
        public JPK_FA Copy(bool preserveCheck)
        {
            List<Faktura_FA> fakturyKopia = new List<Faktura_FA>();
            foreach (Faktura_FA item in FakturyPrzefiltrowane)
            {
                fakturyKopia.Add(item.Copy(preserveCheck));
            }
            JPK_FA output = new JPK_FA(Header, fakturyKopia, LimitZLicencji); 
            output.Check(true);
            return output; 
        }

        public List<Faktura_FA> GetFaktury()
        {
            return FakturyPrzefiltrowane;
        }

        /// <summary>
        /// Returns a new list; the invoices in it are the same objects as in the filtered list, so
        /// changes to them show in both.
        /// </summary>
        public List<Faktura_FA> GetChecked()
        {
            return FakturyPrzefiltrowane.FindAll(f => f.IsChecked);
        }

        public List<Faktura_FA> GetErrors()
        {
            return FakturyPrzefiltrowane.FindAll(f => f.Error != FakturaError.None);
        }

        /// <summary>
        /// Totals Netto, Brutto and VatPLN only for invoices that are in the filtered list, appear
        /// in the argument, and are checked. Items of the argument that are not in the current view
        /// add nothing.
        /// </summary>
        public Summary GetSummary(List<Faktura_FA> faktury)
        {
            Summary sum = new Summary();
            foreach (Faktura_FA faktura in FakturyPrzefiltrowane.FindAll(f => faktury.Contains(f)))
            {
                if (faktura.IsChecked)
                {
                    sum.Add(faktura.Netto, faktura.Brutto, faktura.VatPLN);
                }
                
            }
            return sum;
        }

        /// <summary>
        /// Walks the full list and keeps an invoice only if it passes the NIP filter and then
        /// either Match(options) alone (LoadAllFiles) or the date-interval check, which also ends
        /// in Match. The result replaces the filtered view and is returned, so every later Check,
        /// Apply or Summary call acts on it.
        /// </summary>
        public List<Faktura_FA> GetSearchResult(SearchOptions options)
        {
            List<Faktura_FA> matches = new List<Faktura_FA>();
            foreach (Faktura_FA faktura in FakturyPelne)
            {
                // Unchecks invoices that are not in the view being replaced, so a selection cannot
                // survive on a document the user could not see. This test runs before
                // FakturyPrzefiltrowane is overwritten below.
                if (faktura.IsChecked && !FakturyPrzefiltrowane.Contains(faktura)) faktura.IsChecked = false;
                // zNIP admits counterparties whose NIP is neither empty nor "brak" (any case), and
                // bezNIP admits the rest. With both flags off, no invoice can match.
                if (options.zNIP && faktura.Kontrahent.NIP != "" && faktura.Kontrahent.NIP.ToLower() != "brak"
                    || options.bezNIP && (faktura.Kontrahent.NIP == "" || faktura.Kontrahent.NIP.ToLower() == "brak"))
                {
                    if (FKImportDateFilters.LoadAllFiles)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }

                    if (!FKImportDateFilters.LoadAllFiles)
                    {
                        // Only reached when LoadAllFiles is false, so each invoice goes through
                        // exactly one of the two paths.
                        CheckDateIntervals(faktura, options, matches);
                    }
                }
                
            }


            // From here on the view holds only the matches; an empty result leaves an empty view,
            // not the full list.
            FakturyPrzefiltrowane = matches;
            return matches;
        }

        /// <summary>
        /// A StartDate or EndDate equal to default(DateTime) counts as unset. Bounds are inclusive.
        /// GetFakturaDateBy chooses whether DataWystawienia or DataOperacji is compared. For
        /// example, with only StartDate set, an invoice dated before it is dropped without calling
        /// Match. Any GetFakturaDateBy value other than the two handled strings adds nothing to
        /// matches.
        /// </summary>
        private void CheckDateIntervals(Faktura_FA faktura, SearchOptions options, List<Faktura_FA> matches)
        {
            bool useStartDate = FKImportDateFilters.StartDate != default;
            bool useEndDate = FKImportDateFilters.EndDate != default;

            if (FKImportDateFilters.GetFakturaDateBy == "DataWystawienia")
            {
                if (!useStartDate && !useEndDate)
                {
                    if (faktura.Match(options))
                    {
                        matches.Add(faktura);
                    }
                }
                else if (useStartDate && !useEndDate)
                {
                    if (faktura.DataWystawienia >= FKImportDateFilters.StartDate)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                }
                else if (!useStartDate && useEndDate)
                {
                    if (faktura.DataWystawienia <= FKImportDateFilters.EndDate)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                }
                else if (useStartDate && useEndDate)
                {
                    if (faktura.DataWystawienia >= FKImportDateFilters.StartDate && faktura.DataWystawienia <= FKImportDateFilters.EndDate)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                }
            }
            else if (FKImportDateFilters.GetFakturaDateBy == "DataOperacji")
            {
                if (!useStartDate && !useEndDate)
                {
                    if (faktura.Match(options))
                    {
                        matches.Add(faktura);
                    }
                }
                else if (useStartDate && !useEndDate)
                {
                    if (faktura.DataOperacji >= FKImportDateFilters.StartDate)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                }
                else if (!useStartDate && useEndDate)
                {
                    if (faktura.DataOperacji <= FKImportDateFilters.EndDate)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                }
                else if (useStartDate && useEndDate)
                {
                    if (faktura.DataOperacji >= FKImportDateFilters.StartDate && faktura.DataOperacji <= FKImportDateFilters.EndDate)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes only invoices that are both in the current view and in the argument; listed
        /// invoices outside the view keep their state.
        /// </summary>
        public void Check(bool value, List<Faktura_FA> faktury)
        {
            foreach (Faktura_FA faktura in FakturyPrzefiltrowane.FindAll(f => faktury.Contains(f)))
            {
                faktura.IsChecked = value;
            }
        }

        public void Check(bool value)
        {
            foreach (Faktura_FA faktura in FakturyPrzefiltrowane)
            {
                faktura.IsChecked = value;
            }
        }

        /// <summary>
        /// Sets each visible invoice's rate. When exporting by position, it converts a Zapis VAT
        /// only while VatPLN still equals Vat. For example, Vat 23.00 at rate 4.3 becomes VatPLN
        /// 98.9 via Calculation.TwoDecimal. Once converted, the values differ, so a second call
        /// does not multiply again.
        /// </summary>
        public void ApplyRateSettings(RateSettings settings, ExportWg exportWg)
        {
            foreach(Faktura_FA faktura in FakturyPrzefiltrowane)
            {
                faktura.SetRate(settings);
                if (exportWg == ExportWg.Pozycji)
                {
                    foreach (Zapis zapis in faktura.Zapisy)
                    {
                        if (zapis.Vat == zapis.VatPLN)
                        {
                            // With a rate of 1 the value is already correct, so the multiplication
                            // is skipped.
                            if(faktura.Rate.Value == 1)
                            {
                                continue;
                            }
                            else
                            {
                                zapis.VatPLN = Calculation.TwoDecimal(zapis.VatPLN * faktura.Rate.Value);
                            }
                        }
                    }
                }
            }
        }

        public void ApplySchema(AccSchema schema)
        {
            foreach(Faktura_FA faktura in FakturyPrzefiltrowane)
            {
                faktura.ApplySchema(schema);
            }
        }


        public void ApplySchemas(List<FASchema> schemas)
        {
            foreach (Faktura_FA faktura in FakturyPrzefiltrowane)
            {
                faktura.ApplySchemas(schemas);
            }
        }

        /// <summary>
        /// The order matters. The sign-based defaults set below are overwritten by the
        /// DocTypeSchema step for every invoice that has a matching schema, so invoices without a
        /// match keep the defaults. Register lookups by ID give null when no register has that ID.
        /// </summary>
        public void ApplySettings(ExportSettings settings, List<DocTypeSchema> docSchemas, DocDefinitions definitions, 
                                        List<Rejestr> rejestry, ExportWg exportWg, bool AddCountryToNIP, List<FASchema> faSchemas)
        {
            ApplySettings(settings.Description, settings.KorektaDescription, settings.NegativeVals, settings.OkresVatWg, exportWg ,AddCountryToNIP);

            // Separate correction definition and register are used only when NegativeVals is set.
            // Otherwise the two-argument overload passes the same pair for both signs, so negative
            // invoices get the regular ones.
            if (settings.NegativeVals)
            {
                SetDocType(definitions.GetDefByName(settings.DocDefShortcut), definitions.GetDefByName(settings.DocDefCorrShortcut), 
                    rejestry.FirstOrDefault(r => r.ID == settings.RejVatID), 
                    rejestry.FirstOrDefault(r => r.ID == settings.RejVatCorrID));
            }
            else
            {
                SetDocType(definitions.GetDefByName(settings.DocDefShortcut), rejestry.FirstOrDefault(r => r.ID == settings.RejVatID));
            }

            SetDocType(definitions, rejestry, docSchemas, faSchemas);
        }

        private void SetDocType(DefinicjaDokumentu def, Rejestr rejestr)
        {
            SetDocType(def, def, rejestr, rejestr);
        }

        /// <summary>
        /// For each visible invoice with a matching DocTypeSchema, a negative Netto uses the
        /// schema's correction definition, register and schema name, but only if the schema enables
        /// NegativeVals. Otherwise the regular ones are used. Invoices with no matching schema are
        /// left untouched.
        /// </summary>
        private void SetDocType(DocDefinitions defs, List<Rejestr> rejs, List<DocTypeSchema> docSchemas, List<FASchema> faSchemas)
        {
            foreach(Faktura faktura in FakturyPrzefiltrowane)
            {
                DocTypeSchema schema = faktura.Match(docSchemas);
                if (schema != null)
                {
                    if (faktura.Netto < 0 && schema.NegativeVals)
                    {
                        faktura.Definition = defs.GetDefByName(schema.DocDefCorrShortcut);
                        faktura.Rejestr = rejs.FirstOrDefault(r => r.ID == schema.RejVatCorrID);
                        SetSchemaBaseOnDocType(faSchemas, faktura, schema.SchemaCorrName);
                    }
                    else
                    {
                        faktura.Definition = defs.GetDefByName(schema.DocDefShortcut);
                        faktura.Rejestr = rejs.FirstOrDefault(r => r.ID == schema.RejVatID);
                        SetSchemaBaseOnDocType(faSchemas, faktura, schema.SchemaName);
                    }
                }
            }
        }

        /// <summary>
        /// Scans faSchemas in order and stops at the first hit, building Dekretacja with the
        /// counterparty's CheckZagr() result. A default Sell or Buy schema is chosen when
        /// schemaName contains the matching default label, and a default schema is never picked by
        /// exact name. Any other schema needs Name equal to schemaName. If nothing hits, the
        /// invoice's existing Dekretacja stays.
        /// </summary>
        private void SetSchemaBaseOnDocType(List<FASchema> faSchemas, Faktura faktura, string schemaName)
        {
            foreach(FASchema schema in faSchemas)
            {
                if (schema.IsDefault && schema.Operation == Operation.Sell)
                {
                    if (schemaName.Contains("Schemat domyślny-sprzedaż"))
                    {
                        faktura.Dekretacja = new Dekretacja(schema, faktura.Kontrahent.CheckZagr());
                        break;
                    }

                }
                else if (schema.IsDefault && schema.Operation == Operation.Buy)
                {
                    if (schemaName.Contains("Schemat domyślny-zakup"))
                    {
                        faktura.Dekretacja = new Dekretacja(schema, faktura.Kontrahent.CheckZagr());
                        break;
                    }
                }
                else
                {
                    if (schema.Name == schemaName)
                    {
                        faktura.Dekretacja = new Dekretacja(schema, faktura.Kontrahent.CheckZagr());
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Netto of zero or more gets the regular definition and register, so a zero-value invoice
        /// is never treated as a correction.
        /// </summary>
        private void SetDocType(DefinicjaDokumentu def, DefinicjaDokumentu defCorr, Rejestr rejestr, Rejestr rejCorr)
        {
            foreach(Faktura faktura in FakturyPrzefiltrowane)
            {
                if (faktura.Netto >= 0)
                {
                    faktura.Definition = def;
                    faktura.Rejestr = rejestr;
                }
                else
                {
                    faktura.Definition = defCorr;
                    faktura.Rejestr = rejCorr;
                }
            }
        }

        /// <summary>
        /// Per visible invoice this optionally prefixes the NIP with the country code, picks a
        /// description by export mode, and sets the VAT period.
        /// </summary>
        private void ApplySettings(string description, string korektaDescription, bool ujemneJakoKorekta, OkresVatWg okres, ExportWg exportWg, bool AddCountryToNIP)
        {
            foreach(Faktura_FA faktura in FakturyPrzefiltrowane)
            {
                if (AddCountryToNIP)
                {
                    // The Contains test stops double prefixing on repeated runs. For example, Kraj
                    // "DE" with NIP "123" becomes "DE123" once, and a "pl" country in any case is
                    // never added.
                    if (!faktura.Kontrahent.NIP.Contains(faktura.Kontrahent.Kraj))
                    {
                        if (faktura.Kontrahent.Kraj.ToLower() != "pl")
                        {
                            faktura.Kontrahent.NIP = faktura.Kontrahent.Kraj + faktura.Kontrahent.NIP;
                        }
                    }
                }

                if (exportWg == ExportWg.Naglowka)
                {
                    // In header mode, negative invoices get the correction description only when
                    // ujemneJakoKorekta is set; zero and positive invoices always get the regular
                    // one.
                    if (faktura.Netto >= 0 || !ujemneJakoKorekta)
                    {
                        faktura.Description = description;
                    }
                    else
                    {
                        faktura.Description = korektaDescription;
                    }
                }
                else
                {
                    // In position mode the first position's Opis is used. Any exception while
                    // reading it, such as from an empty or null Pozycje, falls back to the fixed
                    // text.
                    try
                    {
                        faktura.Description = faktura.Pozycje[0].Opis;
                    }
                    catch (Exception)
                    {
                        faktura.Description = "Brak pozycji na fakturze";
                    }
                }
                faktura.OkresVatWg = okres;
            }
        }
    }
}
