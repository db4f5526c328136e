/*
 * Implementers act on a saved flag in HandleAccessibility and return the selected SerwerKsefType.
 */
using ImportJPK.DataModels;

namespace IntegratorKSeF.DataModels.KSeF2._0.Certificates
{
    internal interface ICertificateAccessibility
    {
        void HandleAccessibility(bool isSaved);
        SerwerKsefType GetSelectedServer();
    }
}
