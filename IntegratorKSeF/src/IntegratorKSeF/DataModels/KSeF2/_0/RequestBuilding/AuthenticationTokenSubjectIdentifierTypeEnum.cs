/*
 * Serialized names are camelCase while members are PascalCase: CertificateFingerprint is written
 * as "certificateFingerprint", and renaming a member leaves its serialized value unchanged.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding
{
    public enum AuthenticationTokenSubjectIdentifierTypeEnum
    {
        [XmlEnum("certificateSubject")]
        [EnumMember(Value = "certificateSubject")]
        CertificateSubject,

        [XmlEnum("certificateFingerprint")]
        [EnumMember(Value = "certificateFingerprint")]
        CertificateFingerprint
    }
}
