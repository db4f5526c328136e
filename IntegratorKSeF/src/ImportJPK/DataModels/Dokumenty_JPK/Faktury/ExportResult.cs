using System.Collections.Generic;

namespace ImportJPK.DataModels.Dokumenty_JPK.Faktury
{
    /// <summary>
    /// Wynik wysyłki do bufora: liczniki i wysłane dokumenty (każdy z nich to IFaktura).
    /// </summary>
    public class ExportResult
    {
        public int Succeeded { get; set; }
        public int Failed { get; set; }
        public int Duplicates { get; set; }
        public IEnumerable<dynamic> Faktury { get; set; }
    }
}
