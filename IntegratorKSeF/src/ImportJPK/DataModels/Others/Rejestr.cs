/*
 * Register record with an ID, a name and an integer rate, built either empty or from all three
 * values.
 */
namespace ImportJPK.DataModels.Others
{
    public class Rejestr
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int Stawka { get; set; }

        public Rejestr() { }

        public Rejestr(int id, string name, int stawka)
        {
           ID = id;
            Name = name;
            Stawka = stawka;
        }
    }
}
