/*
 * Base for accounting schemas: a JPK type, the WN and MA account strings, a Div flag and an
 * optional ParallelAcc.
 */
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;

namespace ImportJPK.DataModels.XMLDataModels.AccSchemas
{
    public abstract class AccSchema
    {
        public JPKType JPKType { get; set; }
        public string WN { get; set; }
        public string MA { get; set; }
        /// <summary>
        /// The constructor overwrites this initial object with its argument, so after construction
        /// it can be null.
        /// </summary>
        public ParallelAcc ParallelAcc { get; set; } = new ParallelAcc();

        public bool Div { get; set; }

        public AccSchema(JPKType jpk, string wn, string ma, ParallelAcc parallelAcc, bool div)
        {
            JPKType = jpk;
            WN = wn;
            MA = ma;
            Div = div;
            this.ParallelAcc = parallelAcc;
        }
    }

}
