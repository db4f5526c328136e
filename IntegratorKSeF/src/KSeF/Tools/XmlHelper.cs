/*
 * Deserializes an XML string into T with XmlSerializer, giving the serializer the root element's
 * namespace as its default so the same type reads files with and without xmlns. Parse and
 * deserialization errors reach the caller.
 */
using System.IO;
using System.Windows;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace KSeF.Tools

{
    public static class XmlHelper
    {
        public static T FromXml<T>(string value)
        {
            // The text is parsed twice: here only to learn the root namespace, then again by the
            // serializer.
            XDocument doc = XDocument.Parse(value);
            XNamespace ns = doc.Root.Name.Namespace;

            XmlSerializer serializer;

            if (string.IsNullOrEmpty(ns.NamespaceName))
            {
                // Brak namespace (np. plik bez xmlns)

                 serializer = new XmlSerializer(typeof(T));
            }
            else
            {
                serializer = new XmlSerializer(typeof(T), ns.NamespaceName);
            }
            using (var stringReader = new StringReader(value))
            {
                // A new serializer is made on each call, and the handlers subscribed to it are
                // empty, so unknown nodes, attributes and elements are passed over.
                serializer.UnknownNode += Serializer_UnknownNode;
                serializer.UnknownAttribute += new XmlAttributeEventHandler(Serializer_UnknownAttribute);
                serializer.UnknownElement += new XmlElementEventHandler(Serializer_UnknownElement);
                return (T)serializer.Deserialize(stringReader);
            }
        }

        private static void Serializer_UnknownElement(object sender, XmlElementEventArgs e)
        {
            
        }

        private static void Serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            
        }

        private static void Serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            
        }
    }
}
