// Stand-in for MonitorLicencji.Models.FunctionItem of the licence library (not served here): one
// row of a licence's function list, as the licence server would give it.
namespace MonitorLicencji.Models
{
    public class FunctionItem
    {
        public string Nazwa { get; set; }
        public bool Aktywna { get; set; }
    }
}
