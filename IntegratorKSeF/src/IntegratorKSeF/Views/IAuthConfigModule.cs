/*
 * Settings module contract: Init, LoadData and SaveChanges per SerwerKsefType, plus an
 * IsAbleToConnect check.
 */
using ImportJPK.DataModels;
using ImportJPK.DataModels.KSeF;

namespace IntegratorKSeF.Views
{
    internal interface IAuthConfigModule
    {
        void Init();
        KSeFApiSettings SaveChanges(SerwerKsefType serverKsefType);
        void LoadData(SerwerKsefType serverType);
        bool IsAbleToConnect();
    }
}
