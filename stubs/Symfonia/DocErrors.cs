// Stand-in for Symfonia FK's COM error list (MXDokFKForte.DocErrors / MXDokSage50.DocErrors): the
// messages of the last document insert.
using System.Runtime.InteropServices;
using Symfonia;

namespace MXDokFKForte
{
    [ProgId("MXDokFKForte.DocErrors")]
    public class DocErrors
    {
        public int Count() => Bledy.Ostatnie.Count;
        public string Description(int i) => Bledy.Ostatnie[i].Opis;
        public int Type(int i) => Bledy.Ostatnie[i].Typ;
    }
}

namespace MXDokSage50
{
    [Guid("3F708027-5038-49BA-915F-BBA28FA2D050")]
    public class DocErrors : MXDokFKForte.DocErrors { }
}
