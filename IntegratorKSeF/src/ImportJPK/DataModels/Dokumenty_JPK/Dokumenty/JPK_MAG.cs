/*
 * Holds the warehouse records of one JPK_MAG document and lets callers configure, mark, filter and
 * total them. ApplySettings copies export settings chosen by each record's MAG type, then lets a
 * matching document-type schema replace the definition. ApplySchema and ApplySchemas give each
 * record the accounting schemas of its own type. The records' IsChecked flag is the shared state:
 * Check writes it and GetChecked reads it back. Search and summary calls read Zapisy and never
 * replace it.
 */
using System.Collections.Generic;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using System.Linq;



namespace ImportJPK.DataModels.Dokumenty_JPK.Dokumenty
{
    public class JPK_MAG : JPKDocument
    {
        public List<Magazyn> Zapisy { get; set; }

        public JPK_MAG(JPKHeader header, List<Magazyn> zapisy) : base(header, JPKType.MAG)
        {
            Zapisy = zapisy;
        }

        /// <summary>
        /// Each record takes its description, VAT period and definition from the settings for its
        /// own type. Records of types outside the switch keep all their values.
        /// </summary>
        public void ApplySettings(ExportSettings pz, ExportSettings wz, ExportSettings rw, ExportSettings mmp, ExportSettings mmr,
            DocDefinitions defs, List<DocTypeSchema> schemas)
        {
            // NegVals is copied along with the values named in the summary above, and the
            // definition is looked up by the settings' shortcut.
            foreach (Magazyn mag in Zapisy)
            {
                switch (mag.MAGType)
                {
                    case MAG.PZ:
                        mag.Description = pz.Description;
                        mag.OkresVatWg = pz.OkresVatWg;
                        mag.NegVals = pz.NegativeVals;
                        mag.Definition = defs.GetDefByName(pz.DocDefShortcut);
                        break;
                    case MAG.RW:
                        mag.Description = rw.Description;
                        mag.OkresVatWg = rw.OkresVatWg;
                        mag.NegVals = rw.NegativeVals;
                        mag.Definition = defs.GetDefByName(rw.DocDefShortcut);
                        break;
                    case MAG.WZ:
                        mag.Description = wz.Description;
                        mag.OkresVatWg = wz.OkresVatWg;
                        mag.NegVals = wz.NegativeVals;
                        mag.Definition = defs.GetDefByName(wz.DocDefShortcut);
                        break;
                    case MAG.MMP:
                        mag.Description = mmp.Description;
                        mag.OkresVatWg = mmp.OkresVatWg;
                        mag.NegVals = mmp.NegativeVals;
                        mag.Definition = defs.GetDefByName(mmp.DocDefShortcut);
                        break;
                    case MAG.MMR:
                        mag.Description = mmr.Description;
                        mag.OkresVatWg = mmr.OkresVatWg;
                        mag.NegVals = mmr.NegativeVals;
                        mag.Definition = defs.GetDefByName(mmr.DocDefShortcut);
                        break;
                }
                // Runs after the switch, so a matching document-type schema overrides the
                // definition taken from the type settings. An empty shortcut in the schema falls
                // back to the definition named "DP". With no match, the switch result stays.
                var schema = mag.Match(schemas);
                if(schema != null) 
                {
                    mag.Definition = defs.GetDefByName(schema.DocDefShortcut == "" ? "DP" : schema.DocDefShortcut);
                }
            }
        }

        public void ApplySchema(List<XMLDataModels.AccSchemas.MAGSchema> schemas)
        {
            foreach(Magazyn magazyn in Zapisy)
            {
                // FirstOrDefault picks the first schema whose MAG equals the record's type, or
                // null when none does, and that value is passed on as is.
                magazyn.ApplySchema(schemas.Where(s => s.MAG == magazyn.MAGType).FirstOrDefault());
            }
        }
        public void ApplySchemas(List<XMLDataModels.AccSchemas.MAGSchema> schemas)
        {
            foreach (Magazyn magazyn in Zapisy)
            {
                // Unlike ApplySchema, each record gets every schema of its type, as a list that
                // may be empty.
                magazyn.ApplySchemas(schemas.Where(s => s.MAG == magazyn.MAGType).ToList());
            }
        }

         public void Check(bool value, List<Magazyn> mags)
        {
            // Only records present in both Zapisy and mags change. Entries of mags that are not in
            // Zapisy are ignored, and because the scan runs over Zapisy, a record repeated in mags
            // is still set once.
            var found = Zapisy.FindAll(m => mags.Contains(m));
            foreach(Magazyn mag in found)
            {
                mag.IsChecked = value;
            }
        }
        public void Check(bool value)
        {
            foreach(Magazyn mag in Zapisy)
            {
                mag.IsChecked = value;
            }
        }

        public List<Magazyn> GetChecked()
        {
            return Zapisy.FindAll(z => z.IsChecked);
        }
        public List<Magazyn> GetErrors()
        {
            // A record counts as faulty when its Error is anything other than FakturaError.None.
            return Zapisy.FindAll(m => m.Error != FakturaError.None);
        }
        public List<Magazyn> GetSearchResult(SearchOptions options)
        {
            // Matches go into a new list, so Zapisy keeps every record whatever the search
            // options.
            List<Magazyn> match = new List<Magazyn>();
            foreach(Magazyn mag in Zapisy)
            {
                if (mag.Match(options))
                {
                    match.Add(mag);
                }
            }
            return match;
        }

        public decimal GetSummary(List<Magazyn> mags)
        {
            decimal summary = 0;
            // This is the same intersection as Check, so each record adds once even if mags
            // repeats it. With no overlap the sum stays 0. For example, values 10.5 and 4.5 give
            // 15.
            var found = Zapisy.FindAll(m => mags.Contains(m));

            foreach(Magazyn mag in found)
            {
                summary += (decimal)mag.Value;
            }
            return summary;
        }
    }
}
