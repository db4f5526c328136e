/*
 * Lists kinds of context identifier. XmlEnum and EnumMember pin each serialized name to the
 * member's own name, so Nip is written as "Nip" for XML and data contracts alike.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding
{
    public enum AuthenticationTokenContextIdentifierType
    {
        [XmlEnum("Nip")]
        [EnumMember(Value = "Nip")]
        Nip,

        [XmlEnum("InternalId")]
        [EnumMember(Value = "InternalId")]
        InternalId,

        [XmlEnum("NipVatUe")]
        [EnumMember(Value = "NipVatUe")]
        NipVatUe,

        [XmlEnum("PeppolId")]
        [EnumMember(Value = "PeppolId")]
        PeppolId
    }
}
