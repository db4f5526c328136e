using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Fakturownia;
using ImportJPK.DataModels.XMLDataModels;
using IntegratorKSeF.DataModels.Dokumenty_JPK.Faktury;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace ImportJPK.Tools
{
    public partial class JPKExporter
    {
        /// <summary>
        /// Starts as an empty list, so code that adds pairs needs no null check; none of the
        /// constructors shown here touch it.
        /// </summary>
        public List<ValueTuple<string, string>> docs { get; set; } = new List<ValueTuple<string, string>>();
        /// <summary>
        /// Has no initializer and no constructor assigns it, so it stays null until something sets
        /// it.
        /// </summary>
        public List<FakDupShortcut> Shortcuts;
        /// <summary>
        /// The database handle given to each constructor. It is passed to Syncro.Open and, in the
        /// constructors that open a document, to DK.Open as well.
        /// </summary>
        public dynamic DBSYM { get; set; }

        /// <summary>
        /// Created in every constructor by the same edition switch. GetCurrentDk returns this same
        /// object.
        /// </summary>
        public dynamic DK { get; set; }
        private dynamic DKErrors { get; set; }
        private dynamic Syncro { get; set; }
        private dynamic DaneKH {  get; set; }
        /// <summary>
        /// The four document fields are alternatives: each constructor that takes a document fills
        /// only the one matching its parameter type and leaves the other three null.
        /// </summary>
        private JPKDocument JPKDoc { get; set; }
        private FakturowniaFA FakturowniaDoc { get; set; }
        private KSeFFa KSeFDoc { get; set; }
        private KSeFFa2 KSeFDoc2 { get; set; }
        public GeneralExportSettings Settings { get; set; }
        private KontrahentBezNipSettings KontrahentBezNipSettings { get; set; }
        public dynamic GetCurrentDk() => this.DK;
        /// <summary>
        /// Defaults to true for every new instance; no constructor changes it.
        /// </summary>
        private bool Exporting { get; set; } = true;



        /// <summary>
        /// Builds an exporter for a JPKDocument. It stores the inputs, creates the three COM
        /// objects for the chosen edition, then opens Syncro before DK.
        /// </summary>
        public JPKExporter(dynamic dbsym, JPKDocument document, GeneralExportSettings settings, ITG itg, KontrahentBezNipSettings kontrahentBezNipSettings, bool duplicateCheckboxState)
        {
            DBSYM = dbsym;
            JPKDoc = document;
            Settings = settings;
            KontrahentBezNipSettings = kontrahentBezNipSettings;
            // There is no default branch. For any itg other than ERP or F50, DK, DKErrors and
            // Syncro stay null, and the Syncro.Open call below throws a runtime binder exception.
            switch (itg)
            {
                case ITG.ERP:
                    // The ERP edition creates the document and error objects by ProgID and the
                    // synchronisation object by CLSID.
                    DK = ComFactory.FromProgID("MXDokFKForte.PDokument");
                    DKErrors = ComFactory.FromProgID("MXDokFKForte.DocErrors");
                    Syncro = ComFactory.FromCLSID("3F708036-4714-4733-97EE-9E1B591F6DE0");
                    break;
                case ITG.F50:
                    // The F50 edition creates all three objects by CLSID. These classes must be
                    // registered on the machine (or a stand-in loaded), or the calls fail at run time.
                    DK = ComFactory.FromCLSID("3F708021-5038-49BA-915F-BBA28FA2D050");
                    DKErrors = ComFactory.FromCLSID("3F708027-5038-49BA-915F-BBA28FA2D050");
                    Syncro = ComFactory.FromCLSID("3F708036-5038-49BA-915F-BBA28FA2D050");
                    break;
            }
            // Syncro is opened on DBSYM with 2 as its second argument, as in every constructor,
            // and before any DK.Open call.
            Syncro.Open(DBSYM, 2);
            // The second argument joins the year id with ",BUFOR"; for example, a YearID of 7
            // gives "7,BUFOR". The first argument is null, and DK is opened on the same DBSYM as
            // Syncro.
            DK.Open(null, Settings.YearID.ToString() + ",BUFOR", DBSYM);
            KontrahentBezNipSettings = kontrahentBezNipSettings;
        }
        /// <summary>
        /// Constructor without a source document. It creates the same COM objects but opens only
        /// Syncro, so DK is left unopened and none of the document fields is set.
        /// </summary>
        public JPKExporter(dynamic dbsym, GeneralExportSettings settings, KontrahentBezNipSettings kontrahentBezNipSettings, ITG itg)
        {
            DBSYM = dbsym;
            Settings = settings;
            KontrahentBezNipSettings = kontrahentBezNipSettings;
            switch (itg)
            {
                case ITG.ERP:
                    DK = ComFactory.FromProgID("MXDokFKForte.PDokument");
                    DKErrors = ComFactory.FromProgID("MXDokFKForte.DocErrors");
                    Syncro = ComFactory.FromCLSID("3F708036-4714-4733-97EE-9E1B591F6DE0");
                    break;
                case ITG.F50:
                    DK = ComFactory.FromCLSID("3F708021-5038-49BA-915F-BBA28FA2D050");
                    DKErrors = ComFactory.FromCLSID("3F708027-5038-49BA-915F-BBA28FA2D050");
                    Syncro = ComFactory.FromCLSID("3F708036-5038-49BA-915F-BBA28FA2D050");
                    break;
            }
            // No DK.Open call follows, so Settings.YearID is not read in this constructor.
            Syncro.Open(DBSYM, 2);
        }
        /// <summary>
        /// Same setup as the JPKDocument constructor, with the source stored in FakturowniaDoc.
        /// </summary>
        public JPKExporter(dynamic dbsym, FakturowniaFA document, GeneralExportSettings settings, ITG itg, KontrahentBezNipSettings kontrahentBezNipSettings, bool duplicateCheckboxState)
        {
            DBSYM = dbsym;
            FakturowniaDoc = document;
            Settings = settings;
            KontrahentBezNipSettings = kontrahentBezNipSettings;
            switch (itg)
            {
                case ITG.ERP:
                    DK = ComFactory.FromProgID("MXDokFKForte.PDokument");
                    DKErrors = ComFactory.FromProgID("MXDokFKForte.DocErrors");
                    Syncro = ComFactory.FromCLSID("3F708036-4714-4733-97EE-9E1B591F6DE0");
                    break;
                case ITG.F50:
                    DK = ComFactory.FromCLSID("3F708021-5038-49BA-915F-BBA28FA2D050");
                    DKErrors = ComFactory.FromCLSID("3F708027-5038-49BA-915F-BBA28FA2D050");
                    Syncro = ComFactory.FromCLSID("3F708036-5038-49BA-915F-BBA28FA2D050");
                    break;
            }
            Syncro.Open(DBSYM, 2);
            // Opens DK after Syncro, using the same year-and-",BUFOR" string as the JPKDocument
            // constructor.
            DK.Open(null, Settings.YearID.ToString() + ",BUFOR", DBSYM);
        }
        /// <summary>
        /// Same setup, with a KSeFFa stored in KSeFDoc. The switch and open sequence are repeated
        /// verbatim, so a change to the COM identifiers must be made in all five constructors.
        /// </summary>
        public JPKExporter(dynamic dbsym, KSeFFa document, GeneralExportSettings settings, ITG itg, KontrahentBezNipSettings kontrahentBezNipSettings, bool duplicateCheckboxState)
        {
            DBSYM = dbsym;
            KSeFDoc = document;
            Settings = settings;
            KontrahentBezNipSettings = kontrahentBezNipSettings;
            switch (itg)
            {
                case ITG.ERP:
                    DK = ComFactory.FromProgID("MXDokFKForte.PDokument");
                    DKErrors = ComFactory.FromProgID("MXDokFKForte.DocErrors");
                    Syncro = ComFactory.FromCLSID("3F708036-4714-4733-97EE-9E1B591F6DE0");
                    break;
                case ITG.F50:
                    DK = ComFactory.FromCLSID("3F708021-5038-49BA-915F-BBA28FA2D050");
                    DKErrors = ComFactory.FromCLSID("3F708027-5038-49BA-915F-BBA28FA2D050");
                    Syncro = ComFactory.FromCLSID("3F708036-5038-49BA-915F-BBA28FA2D050");
                    break;
            }
            Syncro.Open(DBSYM, 2);
            DK.Open(null, Settings.YearID.ToString() + ",BUFOR", DBSYM);
        }
        /// <summary>
        /// Same setup for a KSeFFa2, stored in KSeFDoc2 rather than KSeFDoc. Which field gets
        /// filled depends only on the overload the caller picks.
        /// </summary>
        public JPKExporter(dynamic dbsym, KSeFFa2 document, GeneralExportSettings settings, ITG itg, KontrahentBezNipSettings kontrahentBezNipSettings, bool duplicateCheckboxState)
        {
            DBSYM = dbsym;
            KSeFDoc2 = document;
            Settings = settings;
            KontrahentBezNipSettings = kontrahentBezNipSettings;
            switch (itg)
            {
                case ITG.ERP:
                    DK = ComFactory.FromProgID("MXDokFKForte.PDokument");
                    DKErrors = ComFactory.FromProgID("MXDokFKForte.DocErrors");
                    Syncro = ComFactory.FromCLSID("3F708036-4714-4733-97EE-9E1B591F6DE0");
                    break;
                case ITG.F50:
                    DK = ComFactory.FromCLSID("3F708021-5038-49BA-915F-BBA28FA2D050");
                    DKErrors = ComFactory.FromCLSID("3F708027-5038-49BA-915F-BBA28FA2D050");
                    Syncro = ComFactory.FromCLSID("3F708036-5038-49BA-915F-BBA28FA2D050");
                    break;
            }
            Syncro.Open(DBSYM, 2);
            // If DK.Open throws, the exception leaves the constructor with Syncro already opened
            // on DBSYM.
            DK.Open(null, Settings.YearID.ToString() + ",BUFOR", DBSYM);
        }
    }

}
