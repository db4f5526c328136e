/*
 * Two integrator choices, KSeFSell and KSeFBuy; KSeFSell is the zero default.
 */
namespace ImportJPK.DataModels.Dokumenty_JPK.Dokumenty
{
    public enum Integrators
    {
        KSeFSell,
        KSeFBuy

    }
}
