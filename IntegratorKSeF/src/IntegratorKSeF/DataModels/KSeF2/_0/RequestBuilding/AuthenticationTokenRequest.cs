/*
 * Models the body of the token authentication request and turns it into an indented UTF-8 XML
 * string through XmlSerializer, with the root element and namespace set by XmlRoot. The context
 * identifier writes its own XML, and its element name comes from the Type enum value. The allowed
 * IP lists are written as repeated flat elements and start out empty, so a request without any IPs
 * still serializes. Utf8StringWriter makes the XML declaration say UTF-8 rather than the UTF-16 a
 * plain StringWriter reports.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;

namespace IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding
{
    [XmlRoot("AuthTokenRequest", Namespace = "http://ksef.mf.gov.pl/auth/token/2.0")]
    public class AuthenticationTokenRequest
    {
        public string Challenge { get; set; }
        public AuthenticationTokenContextIdentifier ContextIdentifier { get; set; }
        public AuthenticationTokenSubjectIdentifierTypeEnum SubjectIdentifierType { get; set; }
        public AuthenticationTokenAuthorizationPolicy AuthorizationPolicy { get; set; }
    }

    public class AuthenticationTokenContextIdentifier : IXmlSerializable
    {
        public AuthenticationTokenContextIdentifierType Type { get; set; }
        public string Value { get; set; }

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotImplementedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Dynamiczne tworzenie elementu na podstawie wartości Type
            writer.WriteStartElement(Type.ToString());
            // A null Value still writes an empty element, so the identifier element is always
            // present.
            if (this.Value != null)
            {
                writer.WriteString(this.Value);
            }
            writer.WriteEndElement();
        }
    }

    public class AuthenticationTokenAuthorizationPolicy
    {
        /// <summary>
        /// Initialized so the serializer always has an AllowedIps element to write, even when no
        /// addresses were set.
        /// </summary>
        public AuthenticationTokenAllowedIps AllowedIps { get; set; } = new AuthenticationTokenAllowedIps();
    }

    public class AuthenticationTokenAllowedIps
    {
        /// <summary>
        /// With XmlElement on a list there is no wrapper element: each string is written as its own
        /// Ip4Address element under AllowedIps, and an empty list writes nothing.
        /// </summary>
        [XmlElement("Ip4Address")]
        public List<string> Ip4Addresses { get; set; } = new List<string>();

        [XmlElement("Ip4Range")]
        public List<string> Ip4Ranges { get; set; } = new List<string>();

        [XmlElement("Ip4Mask")]
        public List<string> Ip4Masks { get; set; } = new List<string>();
    }

    public class Utf8StringWriter : StringWriter
    {
        /// <summary>
        /// XmlWriter takes the declaration's encoding from the TextWriter, not from the settings,
        /// so without this override the header would claim UTF-16.
        /// </summary>
        public override Encoding Encoding => Encoding.UTF8;
    }

    public static class AuthenticationTokenRequestSerializer
    {
        public static string SerializeToXmlString(this AuthenticationTokenRequest request)
        {
            var serializer = new XmlSerializer(typeof(AuthenticationTokenRequest));
            var settings = new XmlWriterSettings()
            {
                Indent = true,
                OmitXmlDeclaration = false,
                Encoding = Encoding.UTF8,
            };

            using (var stringWriter = new Utf8StringWriter())
            {
                // The inner using disposes the XmlWriter, which flushes it before the text is read
                // from stringWriter below.
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    serializer.Serialize(xmlWriter, request);
                }
                return stringWriter.ToString();
            }
        }
    }
}
