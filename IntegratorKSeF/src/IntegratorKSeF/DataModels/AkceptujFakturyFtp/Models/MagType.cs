/*
 * Pairs an integer ID with a Name string; both are settable.
 */
namespace IntegratorKSeF.DataModels.AkceptujFakturyFtp.Models
{
    public class MagType
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
