/*
 * Each implementer's SelfCheck returns a FakturaError, and it holds a settable
 * SymfoniaExportErrorMessages list and ExportStatus.
 */
using System.Collections.Generic;
using ImportJPK.Tools;

namespace ImportJPK.DataModels.Dokumenty_JPK.Faktury
{
    public interface IFaktura
    {
        FakturaError SelfCheck();
        List<SymfoniaError> SymfoniaExportErrorMessages { get; set; }
        FakturaStatus ExportStatus { get; set; }
    }
}
