/*
 * Year entry that pairs an ID with its value as text.
 */
namespace ImportJPK.DataModels.Others
{
    public class Year
    {
        public int ID { get; set; }
        public string Value { get; set; }
    }
}
