/*
 * Holds a WartoscZamowienia decimal and a single IZamowienieWiersz member.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IZamowienie
    {
        decimal WartoscZamowienia { get; set; }
        IZamowienieWiersz ZamowienieWiersz { get; set; }
    }
}
