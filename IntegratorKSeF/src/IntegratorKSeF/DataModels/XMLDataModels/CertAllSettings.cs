/*
 * Groups the certificate settings for the test, production and demo KSeF servers and writes them
 * as one CertSettings element. Each child is tagged with its server type by
 * CertificateSettings.ToXElement, in the order test, production, demo.
 */
using ImportJPK.DataModels;
using System.Xml.Linq;

namespace IntegratorKSeF.DataModels.XMLDataModels
{
    class CertAllSettings
    {
        public CertificateSettings CertTest { get; set; } = new CertificateSettings();
        public CertificateSettings CertProd { get; set; } = new CertificateSettings();
        public CertificateSettings CertDemo { get; set; } = new CertificateSettings();

        public XElement ToXElement()
        {
            return new XElement("CertSettings",
                 CertTest.ToXElement(SerwerKsefType.Test),
                 CertProd.ToXElement(SerwerKsefType.Produkcja),
                 CertDemo.ToXElement(SerwerKsefType.Demo)
                 );
        }
    }
}
