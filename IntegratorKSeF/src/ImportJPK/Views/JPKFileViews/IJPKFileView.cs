/*
 * Each view implementation returns its JPKDocument, gives a count and a brutto total that each
 * take a bool check argument, shows errors, and applies RateSettings together with an ExportWg
 * mode.
 */
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.XMLDataModels;

namespace ImportJPK.Views.JPKFileViews
{
    public interface IJPKFileView
    {
        JPKDocument GetDocument();

        int GetCount(bool check);

        double GetBrutto(bool check);

        void ShowErrors();

        void ApplySettings(RateSettings settings, ExportWg export);
    }
}
