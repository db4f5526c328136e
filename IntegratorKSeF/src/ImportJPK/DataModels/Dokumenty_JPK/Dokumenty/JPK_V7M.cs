/*
 * Holds the invoices of one JPK_V7M document and handles their filtering, marking, totals and the
 * assignment of export settings and accounting schemas. Searches read FakturyPelne and store their
 * result in FakturyPrzefiltrowane, and the other methods work on FakturyPrzefiltrowane only, so
 * the latest search decides which invoices later calls touch. ApplySettings runs in a fixed order.
 * Descriptions and VAT period come first, then document definitions and VAT registers chosen by
 * operation and the sign of Netto. Last come per-invoice document-type schemas, which override
 * that choice. The date filter reads the static FKImportDateFilters, so every instance shares it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;

namespace ImportJPK.DataModels.Dokumenty_JPK.Dokumenty
{
    public class JPK_V7M : JPKDocument
    {
        /// <summary>
        /// Read by GetSearchResult as the source of every search. The constructor does not set it.
        /// </summary>
        public List<Faktura_V7M> FakturyPelne { get; set; }
        /// <summary>
        /// Replaced by each GetSearchResult call. Check, GetChecked, GetErrors, GetSummary and the
        /// settings and schema methods act on this list only.
        /// </summary>
        public List<Faktura_V7M> FakturyPrzefiltrowane { get; set; }
        public int LimitZLicencji { get; set; }


        public JPK_V7M(JPKHeader header, List<Faktura_V7M> faktury, int limit) : base(header, JPKType.V7)
        {
            FakturyPrzefiltrowane = faktury;
            LimitZLicencji = limit;
        }

        /// <summary>
        /// A limit of 0 means no limit and gives false. Otherwise the result is true when the
        /// header count exceeds the limit. For example, a limit of 100 with Header.Count 150 gives
        /// true, while a limit of 150 with a count of 150 gives false.
        /// </summary>
        public bool CzyIloscDokOgraniczonaLimitem
        {
            get
            {
                if(LimitZLicencji == 0)
                {
                    return false;
                }
                return LimitZLicencji < Header.Count;
            }
        }

        /// <summary>
        /// Each invoice of the filtered list is copied with its own Copy, and the new document
        /// shares Header and the limit. Check(true) then marks every copied invoice, whatever
        /// preserveCheck did inside each copy.
        /// </summary>
        public JPK_V7M Copy(bool preserveCheck)
        {
            List<Faktura_V7M> fakturas = new List<Faktura_V7M>();
            foreach(Faktura_V7M fak in FakturyPrzefiltrowane)
            {
                fakturas.Add(fak.Copy(preserveCheck));
            }
            JPK_V7M copy = new JPK_V7M(Header, fakturas, LimitZLicencji);
            copy.Check(true);
            return copy;
        }

        public List<Faktura_V7M> GetFaktury()
        {
            return FakturyPrzefiltrowane;
        }

        public List<Faktura_V7M> GetErrors()
        {
            return FakturyPrzefiltrowane.FindAll(f => f.Error != FakturaError.None);
        }

        public List<Faktura_V7M> GetChecked()
        {
            return FakturyPrzefiltrowane.FindAll(f => f.IsChecked);
        }

        public List<Faktura_V7M> GetSearchResult(SearchOptions options)
        {
            List<Faktura_V7M> matches = new List<Faktura_V7M>();
            // The checks below run against the filtered list left by the previous search, so an
            // invoice that was checked but had already been filtered out is unchecked here before
            // matching.
            foreach (Faktura_V7M faktura in FakturyPelne)
            {
                if(faktura.IsChecked && !FakturyPrzefiltrowane.Contains(faktura))
                {
                    faktura.IsChecked = false;
                }
                // A NIP that is empty or equal to "brak" in any letter case counts as missing.
                // zNIP admits invoices with a NIP, bezNIP admits those without, and with both set
                // every invoice passes this step.
                if ((options.zNIP && faktura.Kontrahent.NIP != "" && faktura.Kontrahent.NIP.ToLower() != "brak") || 
                    (options.bezNIP && (faktura.Kontrahent.NIP == "" || faktura.Kontrahent.NIP.ToLower() == "brak")))
                {
                    // With LoadAllFiles set, only Match decides and dates are ignored. Otherwise
                    // CheckDateIntervals applies the date bounds before Match.
                    if (FKImportDateFilters.LoadAllFiles)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                    if (!FKImportDateFilters.LoadAllFiles)
                    {
                        CheckDateIntervals(faktura, options, matches);
                    }
                }
            }
            // The result becomes the working list, so a search that finds nothing leaves later
            // calls with no invoices to act on.
            FakturyPrzefiltrowane = matches;
            return matches;
        }

        private void CheckDateIntervals(Faktura_V7M faktura, SearchOptions options, List<Faktura_V7M> matches)
        {
            // A bound is treated as unset when it equals default(DateTime), so a filter can give a
            // start, an end, both or neither.
            bool isStartDateSet = FKImportDateFilters.StartDate != new DateTime();
            bool isEndDateSet = FKImportDateFilters.EndDate != new DateTime();

            // GetFakturaDateBy chooses which invoice date is compared. Any value other than
            // "DataWystawienia" or "DataOperacji" adds nothing to matches.
            if (FKImportDateFilters.GetFakturaDateBy == "DataWystawienia")
            {
                // With neither bound set, only Match decides.
                if (!isStartDateSet && !isEndDateSet)
                {
                    if (faktura.Match(options))
                    {
                        matches.Add(faktura);
                    }
                }
                else if (isStartDateSet && !isEndDateSet)
                {
                    if (faktura.DataWystawienia >= FKImportDateFilters.StartDate)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                }
                else if (!isStartDateSet && isEndDateSet)
                {
                    if (faktura.DataWystawienia <= FKImportDateFilters.EndDate)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                }
                else if (isStartDateSet && isEndDateSet)
                {
                    // Both bounds are inclusive: an invoice dated exactly on StartDate or EndDate
                    // passes, and with equal bounds only that exact value passes.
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
                // Same four cases as above, compared against DataOperacji.
                if (!isStartDateSet && !isEndDateSet)
                {
                    if (faktura.Match(options))
                    {
                        matches.Add(faktura);
                    }
                }
                else if (isStartDateSet && !isEndDateSet)
                {
                    if (faktura.DataOperacji >= FKImportDateFilters.StartDate)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                }
                else if (!isStartDateSet && isEndDateSet)
                {
                    if (faktura.DataOperacji <= FKImportDateFilters.EndDate)
                    {
                        if (faktura.Match(options))
                        {
                            matches.Add(faktura);
                        }
                    }
                }
                else if (isStartDateSet && isEndDateSet)
                {
                    // Inclusive on both ends, as for DataWystawienia.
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

        public void ApplyRateSettings(RateSettings settings)
        {
            foreach (Faktura_V7M fak in FakturyPrzefiltrowane)
            {
                fak.SetRate(settings);
            }
        }

        public void ApplySettings(ExportSettings sells, ExportSettings buys, List<DocTypeSchema> docSchemas,
            DocDefinitions definitions, List<Rejestr> rejestry, List<XMLDataModels.AccSchemas.FASchema> v7Schemas)
        {
            // Descriptions and VAT period are set first. Sell invoices take the sells values, and
            // every invoice of any other operation takes the buys values.
            ApplySettings(sells.Description, buys.Description, sells.OkresVatWg, 
                buys.OkresVatWg, sells.NegativeVals, buys.NegativeVals, 
                sells.KorektaDescription, buys.KorektaDescription);

            // With NegativeVals on, invoices with negative Netto get the correction definition and
            // register. With it off, the three-argument overload gives negative invoices the same
            // definition and register as the rest. A register whose ID is not found comes through
            // as null.
            if (sells.NegativeVals)
            {
                SetDocType(XMLDataModels.AccSchemas.Operation.Sell, definitions.GetDefByName(sells.DocDefShortcut),
                    definitions.GetDefByName(sells.DocDefCorrShortcut),
                    rejestry.FirstOrDefault(r => r.ID == sells.RejVatID),
                    rejestry.FirstOrDefault(r => r.ID == sells.RejVatCorrID));
            }
            else
            {
                SetDocType(XMLDataModels.AccSchemas.Operation.Sell, definitions.GetDefByName(sells.DocDefShortcut),
                    rejestry.FirstOrDefault(r => r.ID == sells.RejVatID));
            }

            if (buys.NegativeVals)
            {
                SetDocType(XMLDataModels.AccSchemas.Operation.Buy, definitions.GetDefByName(buys.DocDefShortcut),
                    definitions.GetDefByName(buys.DocDefCorrShortcut),
                    rejestry.FirstOrDefault(r => r.ID == buys.RejVatID),
                    rejestry.FirstOrDefault(r => r.ID == buys.RejVatCorrID));
            }
            else
            {
                SetDocType(XMLDataModels.AccSchemas.Operation.Buy, definitions.GetDefByName(buys.DocDefShortcut),
                    rejestry.FirstOrDefault(r => r.ID == buys.RejVatID));
            }

            // Runs last, so document-type schemas override the definitions and registers set above
            // for every invoice they match. Invoices without a matching schema keep them.
            SetDocType(XMLDataModels.AccSchemas.Operation.Sell, definitions, rejestry, docSchemas, v7Schemas);
        }

        /// <summary>
        /// The first matching schema wins; with none, Dekretacja stays as it was. Default schemas
        /// are picked only by the fixed marker in schemaName, never by their own Name. Other
        /// schemas match when their Name equals schemaName.
        /// </summary>
        private void SetSchemaBaseOnDocType(List<XMLDataModels.AccSchemas.FASchema> faSchemas, Faktura faktura, string schemaName)
        {
            foreach(var schema in faSchemas)
            {
                // The operation check comes before the name check, so a default schema is never
                // compared by Name. A Sell default is skipped unless schemaName holds the sell
                // marker, and the loop then moves on.
                if (schema.IsDefault && schema.Operation == XMLDataModels.AccSchemas.Operation.Sell)
                {
                    if (schemaName.Contains("Schemat domyślny-sprzedaż"))
                    {
                        faktura.Dekretacja = new Dekretacja(schema, faktura.Kontrahent.CheckZagr());
                        break;
                    }
                }
                else if (schema.IsDefault && schema.Operation == XMLDataModels.AccSchemas.Operation.Buy)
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

        public void ApplySchemas(XMLDataModels.AccSchemas.FASchema sells, XMLDataModels.AccSchemas.FASchema buys)
        {
            foreach (Faktura_V7M fak in FakturyPrzefiltrowane)
            {
                // Only Sell and Buy invoices get a new Dekretacja. Invoices of any other operation
                // keep theirs. The schema is paired with the result of the counterparty's
                // CheckZagr.
                switch (fak.Operation)
                {
                    case XMLDataModels.AccSchemas.Operation.Sell:
                        fak.Dekretacja = new Dekretacja(sells, fak.Kontrahent.CheckZagr());
                        break;
                    case XMLDataModels.AccSchemas.Operation.Buy:
                        fak.Dekretacja = new Dekretacja(buys, fak.Kontrahent.CheckZagr());
                        break;
                }
            }
        }

        public void Check(bool value, List<Faktura_V7M> faktury)
        {
            // Only invoices in both the filtered list and faktury change. Invoices outside the
            // current filter stay as they are even when listed.
            var found = FakturyPrzefiltrowane.FindAll(f => faktury.Contains(f));
            foreach(Faktura_V7M fak in found)
            {
                fak.IsChecked = value;
            }
        }
        public void Check(bool value)
        {
            foreach(Faktura_V7M fak in FakturyPrzefiltrowane)
            {
                fak.IsChecked = value;
            }
        }

        public Summary GetSummary(List<Faktura_V7M> faktury)
        {
            Summary summary = new Summary();
            // Netto, Brutto and VatPLN are passed to Summary.Add for each invoice in both lists,
            // once per invoice even if faktury repeats it. With no overlap the Summary is returned
            // as created.
            var found = FakturyPrzefiltrowane.FindAll(f => faktury.Contains(f));
            foreach (Faktura_V7M fak in found)
            {
                summary.Add(fak.Netto, fak.Brutto, fak.VatPLN);
            }
            return summary;
        }

        private void SetDocType(XMLDataModels.AccSchemas.Operation operation, DefinicjaDokumentu def, Rejestr rejestr)
        {
            // The same definition and register serve as both the normal and the correction values,
            // so the sign of Netto makes no difference.
            SetDocType(operation, def, def, rejestr, rejestr);
        }
        /// <summary>
        /// The operation argument is not read here. Every filtered invoice is matched against
        /// docSchemas whatever its operation.
        /// </summary>
        private void SetDocType(XMLDataModels.AccSchemas.Operation operation, DocDefinitions defs, List<Rejestr> rejs, List<DocTypeSchema> docSchemas, List<XMLDataModels.AccSchemas.FASchema> v7schemas)
        {
            foreach (Faktura_V7M fak in FakturyPrzefiltrowane)
            {
                var schema = fak.Match(docSchemas);
                if (schema != null)
                {
                    // The correction branch needs both a negative Netto and a schema that enables
                    // negative values. A negative invoice under a schema without NegativeVals
                    // takes the normal definition, register and schema name.
                    if(fak.Netto < 0 && schema.NegativeVals)
                    {
                        fak.Definition = defs.GetDefByName(schema.DocDefCorrShortcut);
                        // A register ID with no match leaves Rejestr null. SetSchemaBaseOnDocType
                        // keeps the old Dekretacja when no schema name matches.
                        fak.Rejestr = rejs.FirstOrDefault(r => r.ID == schema.RejVatCorrID);
                        this.SetSchemaBaseOnDocType(v7schemas, fak, schema.SchemaCorrName);
                    }
                    else
                    {
                        fak.Definition = defs.GetDefByName(schema.DocDefShortcut);
                        fak.Rejestr = rejs.FirstOrDefault(r => r.ID == schema.RejVatID);
                        this.SetSchemaBaseOnDocType(v7schemas, fak, schema.SchemaName);
                    }
                }
            }
        }
        private void SetDocType(XMLDataModels.AccSchemas.Operation operation, DefinicjaDokumentu def, DefinicjaDokumentu defCorr, 
            Rejestr rejestr, Rejestr rejCorr)
        {

            foreach (Faktura fak in GetFakturyByOperation(operation))
            {
                // Zero Netto counts as non-negative and takes the normal definition and register.
                // Only values below zero take the correction pair.
                if (fak.Netto >= 0)
                {
                    fak.Definition = def;
                    fak.Rejestr = rejestr;
                    continue;
                }
                fak.Definition = defCorr;
                fak.Rejestr = rejCorr;
            }
        }

        private void ApplySettings(string sellDesc, string buyDesc, OkresVatWg sellOkres, OkresVatWg buyOkres,
                                  bool sellsUjemneJakoKorekty, bool buyUjemneJakoKorekty, string sellKorektaDescription,
                                  string buyKorektaDescription)
        {
            foreach (Faktura_V7M faktura in FakturyPrzefiltrowane)
            {
                if (faktura.Operation == XMLDataModels.AccSchemas.Operation.Sell)
                {
                    SetDescription(faktura, sellsUjemneJakoKorekty, sellDesc, sellKorektaDescription, sellOkres);
                    continue;
                }
                SetDescription(faktura, buyUjemneJakoKorekty, buyDesc, buyKorektaDescription, buyOkres);
            }
        }

        private void SetDescription(Faktura_V7M _faktura, bool sprawdzajKorekty, 
                                    string opis, string opisKorekty, OkresVatWg okresVatWg)
        {
            // The correction description is used only when Netto is below zero and negatives are
            // treated as corrections. For example, Netto -50 with sprawdzajKorekty false still
            // gets opis.
            if (_faktura.Netto >= 0 || !sprawdzajKorekty)
            {
                _faktura.Description = opis;
            }
            else
            {
                _faktura.Description = opisKorekty;
            }
            // The VAT period is set whichever description was chosen.
            _faktura.OkresVatWg = okresVatWg;
        }
        protected IEnumerable<Faktura_V7M> GetFakturyByOperation(XMLDataModels.AccSchemas.Operation operation)
        {
            // Where is evaluated lazily, so the filter runs against FakturyPrzefiltrowane as it
            // stands when the caller enumerates the result.
            return FakturyPrzefiltrowane.Where(a => a.Operation == operation);
        }
    }
}
