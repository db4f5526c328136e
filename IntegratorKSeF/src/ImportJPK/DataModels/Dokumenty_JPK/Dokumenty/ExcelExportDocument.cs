/*
 * Pairs one JPK document with a selection flag, both set by the constructor, as an entry for an
 * export list.
 */
namespace ImportJPK.DataModels.Dokumenty_JPK.Dokumenty
{
    public class ExcelExportDocument
    {
        public bool IsChecked { get; set; }
        public JPKDocument JPK { get; set; }

        public ExcelExportDocument(JPKDocument document, bool isChecked)
        {
            IsChecked = isChecked;
            JPK = document;
        }
    }
}
