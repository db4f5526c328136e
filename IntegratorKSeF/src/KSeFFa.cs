/*
 * Holds a list of KSeF invoices and fills in their accounting data in bulk. The header count is
 * taken once at construction, and schema calls are forwarded to every invoice. ApplySettings picks
 * an export setting by invoice kind and copies its description, document definition, VAT register
 * and VAT period onto each invoice. Only the first two settings entries are read: index 0 for
 * "VAT" and index 1 for "KOR". The private SetDocType overloads choose by the sign of the net
 * amount.
 */
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Others;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Tools;
using System.Collections.Generic;
using System.Linq;

public class KSeFFa
{
    public List<ImportJPK.DataModels.KSeF.Faktura> Faktury { get; set; }
    public JPKHeader Header { get; set; } = new JPKHeader();

    public KSeFFa(List<ImportJPK.DataModels.KSeF.Faktura> faktury)
    {
        Faktury = faktury;
        // Count is fixed here, so adding to or removing from Faktury later does not change it.
        Header.Count = faktury.Count();
    }
    public List<ImportJPK.DataModels.KSeF.Faktura> GetChecked()
    {
        // Returns a new list, so removing from it does not remove invoices from Faktury.
        return Faktury.FindAll(f => f.IsChecked);
    }
    public void ApplySchemas(List<ImportJPK.DataModels.XMLDataModels.AccSchemas.FASchema> schemas)
    {
        foreach (ImportJPK.DataModels.KSeF.Faktura faktura in Faktury)
            faktura.ApplySchemas(schemas);
    }
    public void ApplySchema(ImportJPK.DataModels.XMLDataModels.AccSchemas.AccSchema schema)
        {
        foreach (ImportJPK.DataModels.KSeF.Faktura faktura in Faktury)
            faktura.ApplySchema(schema);
    }
    public void ApplySettings(List<ApiExportSettings> settings, List<DocTypeSchema> docSchemas, DocDefinitions definitions, List<Rejestr> rejestry, ExportWg exportWg, bool AddCountryToNIP, Operation operation)
    {
        foreach (var faktura in Faktury)
        {
            // The country code is prefixed only when the NIP does not already contain it and the
            // country is not PL in any letter case. For example, Kraj "DE" with NIP "123" becomes
            // "DE123", while Kraj "PL" leaves the NIP as it is.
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
            // Invoices of any other kind keep their current description, definition, register and
            // VAT period.
            switch (faktura.Fa.RodzajFaktury)
            {
                case "VAT":
                    SetDescOkres(faktura, operation, settings[0], definitions, rejestry);
                    break;
                case "KOR":
                    SetDescOkres(faktura, operation, settings[1], definitions, rejestry);
                    break;
            }
        }
    }
    private void SetDescOkres(ImportJPK.DataModels.KSeF.Faktura faktura, Operation operation, ApiExportSettings setting, DocDefinitions definicje, List<Rejestr> rejs)
    {
        if (operation == Operation.Sell)
        {
            faktura.Description = setting.DefTrescSp;
            faktura.Definition = definicje.GetDefByName(setting.DefVatSp);
            // Becomes null when no register has the configured sales register ID.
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
    private void SetDocType(DefinicjaDokumentu def, Rejestr rejestr)
    {
        SetDocType(def, def, rejestr, rejestr);
    }
}
