/*
 * Wraps the KSeF invoices of one import as a JPK document of type FA and assigns their accounting
 * data in bulk. The constructor records the invoice count, the schema labels and the schema
 * versions in the header. ApplySettings and SetDocType both write Definition and Rejestr, so for
 * invoices matched by a document-type schema the later call decides. SetDocType also attaches a
 * booking scheme through SetSchemaBaseOnDocType and SetDekretacja, and ApplyRateSettings fills the
 * PLN VAT amounts.
 */
using IntegratorKSeF.DataModels.KSeF2._0;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using LandaTro;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Markup;
using static System.Net.WebRequestMethods;

public class KSeFFa2 : JPKDocument
{
    public List<Faktura_KSeF> Faktury { get; set; }
    public KSeFFa2(JPKHeader header, List<Faktura_KSeF> faktury) : base(header, JPKType.FA)
    {
        Faktury = faktury;
        Header.Count = faktury.Count();

        // Both dictionaries act as sets, so each label or version appears once in the header. For
        // example, two Fa(2) invoices and one Fa(3) invoice list Fa(2) and Fa(3) once each,
        // comma-separated.
        Dictionary<string, bool> schemas = new Dictionary<string, bool>();
        Dictionary<string, bool> versions = new Dictionary<string, bool>();
        foreach (Faktura_KSeF faktura in faktury)
        {
            // The type test comes first, so a SchemaFa2.Faktura counts as Fa(2) whatever its
            // SchemaType. An invoice that is neither adds no schema label but still adds its
            // version.
            if (faktura is SchemaFa2.Faktura) schemas["Fa(2)"]= true;
            else if (faktura.SchemaType == SchemaType.FA3) schemas["Fa(3)"] = true;
            versions[faktura.schemaVersion] = true;
        }

        Header.Path = "Krajowy System e-Faktur";
        Header.SchemaVersion = string.Join(", ", schemas.Keys);
        Header.Version = string.Join(", ", versions.Keys);
    }
    public List<Faktura_KSeF> GetChecked()
    {
        return Faktury.FindAll(f => f.IsChecked);
    }
    public void ApplySchemas(List<ImportJPK.DataModels.XMLDataModels.AccSchemas.FASchema> schemas)
    {
        foreach (Faktura_KSeF faktura in Faktury)
            faktura.ApplySchemas(schemas);
    }
    public void ApplySchema(ImportJPK.DataModels.XMLDataModels.AccSchemas.AccSchema schema)
    {
        foreach (Faktura_KSeF faktura in Faktury)
            faktura.ApplySchema(schema);
    }
    public List<Faktura_KSeF> GetErrors()
    {
        return Faktury.FindAll(f => f.Error != FakturaError.None);
    }
    public void ApplySettings(List<ApiExportSettings> settings, List<DocTypeSchema> docSchemas, DocDefinitions definitions, List<Rejestr> rejestry, ExportWg exportWg, bool AddCountryToNIP, Operation operation)
    {
        foreach (var faktura in Faktury)
        {
            if (AddCountryToNIP)
            {
                if (!faktura.Kontrahent.NIP.Contains(faktura.Kontrahent.Kraj))
                {
                    if (faktura.Kontrahent.Kraj.ToLower() != "pl")
                    {
                        faktura.Kontrahent.NIP = faktura.Kontrahent.Kraj + faktura.Kontrahent.NIP;
                    }
                }
            }
            // The numeric value of the invoice kind indexes the settings list. When that index is
            // out of range or holds null, the first entry is used; for example, a kind value of 3
            // with two settings falls back to settings[0].
            int index = (int)faktura.RodzajFaktury;

            ApiExportSettings setting = settings.ElementAtOrDefault(index) ?? settings.ElementAtOrDefault(0);

            // This is null when the list is empty or its first entry is null, and the invoice is
            // then left untouched.
            if (setting != null)
            {
                SetDescOkres(faktura, operation, setting, definitions, rejestry);
            }
        }
    }
    private void SetDescOkres(Faktura_KSeF faktura, Operation operation, ApiExportSettings setting, DocDefinitions definicje, List<Rejestr> rejs)
    {
        if (operation == Operation.Sell)
        {
            faktura.Description = setting.DefTrescSp;
            faktura.Definition = definicje.GetDefByName(setting.DefVatSp);
            faktura.Rejestr = rejs.FirstOrDefault(r => r.ID == setting.DefRejSp);
            faktura.OkresVatWg = setting.OkresVatSp;
        }
        else
        {
            faktura.Description = setting.DefTrescZk;
            faktura.Definition = definicje.GetDefByName(setting.DefVatZk);
            faktura.Rejestr = rejs.FirstOrDefault(r => r.ID == setting.DefRejZk);
            faktura.OkresVatWg = setting.OkresVatZk;
        }
    }
    private void SetDocType(DefinicjaDokumentu def, DefinicjaDokumentu defCorr, Rejestr rejestr, Rejestr rejCorr)
    {
        foreach (var faktura in Faktury)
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
    public void ApplyRateSettings(RateSettings settings)
    {
        Dictionary<string, Rate> rates = new Dictionary<string, Rate>();

        // The foreach casts each element to Faktura_FA, so every invoice in Faktury must be one,
        // or an InvalidCastException is thrown.
        foreach(Faktura_FA faktura in Faktury)
        {
            // A rate of 0 means none is set yet, so SetRate fills it from the settings. Only
            // records whose VatPLN still equals Vat are recomputed, and a rate of 1 is skipped
            // because both already agree. For example, Vat 23.00 at rate 4.2567 gives 97.9041
            // before Calculation.TwoDecimal.
            if (faktura.Rate.Value == 0)
            {
                faktura.SetRate(settings);
                foreach (Zapis zapis in faktura.Zapisy)
                    if (zapis.Vat == zapis.VatPLN && !(faktura.Rate.Value == 1))
                        zapis.VatPLN = Calculation.TwoDecimal(zapis.Vat * faktura.Rate.Value);
            }
            else
            {
                // When a rate is already present, every position's VatPLN is recomputed from its
                // Vat regardless of its current value.
                if (faktura is Faktura_KSeF)
                    foreach (Pozycja pozycja in faktura.Pozycje)
                        pozycja.Zapis.VatPLN = Calculation.TwoDecimal(pozycja.Zapis.Vat * faktura.Rate.Value);
            }
        }
    }
    private void SetDocType(DefinicjaDokumentu def, Rejestr rejestr)
    {
        SetDocType(def, def, rejestr, rejestr);
    }
    public void SetDocType(DocDefinitions defs, List<Rejestr> rejs, List<DocTypeSchema> docSchemas, List<FASchema> faSchemas, Operation operation)
    {
        foreach (var faktura in Faktury)
        {
            // Invoices that match no document-type schema keep whatever ApplySettings or earlier
            // calls assigned.
            DocTypeSchema schema = faktura.Match(docSchemas);
            if (schema != null)
            {
                if (operation == Operation.Sell)
                {
                    // Only sales use the correction definition, register and scheme, and only when
                    // the net total is negative and the schema allows negative values. Purchases
                    // always take the regular ones.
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
                else
                {
                    faktura.Definition = defs.GetDefByName(schema.DocDefShortcut);
                    faktura.Rejestr = rejs.FirstOrDefault(r => r.ID == schema.RejVatID);
                    SetSchemaBaseOnDocType(faSchemas, faktura, schema.SchemaName);
                }
            }
        }
    }
    private void SetSchemaBaseOnDocType(List<FASchema> faSchemas, Faktura faktura, string schemaName)
    {
        // The first scheme that fits wins. A default sales or purchase scheme fits when schemaName
        // contains the matching default label, and any other scheme fits only on an exact name
        // match, so a default scheme is never found by its own Name. If none fits, the invoice's
        // Dekretacja stays unchanged.
        foreach (FASchema faschema in faSchemas)
        {
            if (faschema.IsDefault && faschema.Operation == Operation.Sell)
            {
                if (schemaName.Contains("Schemat domyślny-sprzedaż"))
                {
                    SetDekretacja(faschema, faktura);
                    break;
                }
            }
            else if (faschema.IsDefault && faschema.Operation == Operation.Buy)
            {
                if (schemaName.Contains("Schemat domyślny-zakup"))
                {
                    SetDekretacja(faschema, faktura);
                    break;
                }
            }
            else
            {
                if (faschema.Name == schemaName)
                {
                    SetDekretacja(faschema, faktura);
                    break;
                }
            }
        }
    }
    public void SetDekretacja(FASchema schema, Faktura faktura)
    {
        // The invoice and all of its positions share one Dekretacja instance, so a later change to
        // it shows in all of them. Positions are set only for Faktura_FA invoices.
        Dekretacja dekretacja = new Dekretacja(schema, faktura.Kontrahent.CheckZagr());
        faktura.Dekretacja = dekretacja;

        if (faktura is Faktura_FA)
        {
            foreach (var pozycja in ((Faktura_FA)faktura).Pozycje)
            {
                pozycja.Dekret = dekretacja;
            }
        }
    }
    public Summary GetSummary(List<Faktura_KSeF> faktury)
    {
        Summary sum = new Summary();
        foreach (Faktura_KSeF faktura in faktury.FindAll(f => faktury.Contains(f)))
        {
            // An empty list yields a fresh Summary, and each invoice adds its Netto, Brutto and
            // VatPLN.
            sum.Add(faktura.Netto, faktura.Brutto, faktura.VatPLN);
        }
        return sum;
    }
    public void Check(bool value, List<Faktura_KSeF> faktury)
    {
        // Sets the flag only on the given invoices, while Check(bool) below does it for all of
        // Faktury.
        foreach (Faktura_KSeF faktura in faktury.FindAll(f => faktury.Contains(f)))
        {
                faktura.IsChecked = value;
        }
    }
    public void Check(bool value)
    {
        foreach (Faktura_KSeF faktura in Faktury)
        {
            faktura.IsChecked = value;
        }
    }
}
