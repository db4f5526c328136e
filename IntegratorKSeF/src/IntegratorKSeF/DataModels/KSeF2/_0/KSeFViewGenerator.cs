/*
 * Builds an invoice preview in a target folder that a browser can render. CreateView first creates
 * the folder if it is missing. It then copies the XSL stylesheet from the application's Scheme
 * folder and writes the invoice XML with a NrKSeF element added under the root. Last, it adds an
 * xml-stylesheet processing instruction that points to the copied XSL. The href is relative, so it
 * only resolves because the XSL and the XML are written to the same folder. TransformXmlToHtml is
 * separate: it applies an XSL file to an XML file and returns the HTML as a string. Both file
 * names are fixed, so each preview overwrites the previous one in that folder.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;

namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public class KSeFViewGenerator
    {
        /// <summary>
        /// The same name is used for the copied file and for the href written into the XML, so
        /// changing it keeps the two in step.
        /// </summary>
        public static string XslFileName = @"kseffaktura_fa(3)_scheme.xsl";
        public static string XmlFileName = @"ksefInvoicePreview.xml";

        public void CreateView(Faktura_KSeF facture, string targetFolder)
        {
            try
            {
                if (!Directory.Exists(targetFolder))
                    Directory.CreateDirectory(targetFolder);

                string copiedXslPath = CopyXslToTarget(targetFolder);
                string copiedXmlPath = SaveInvoiceXml(facture.Xml, targetFolder, facture.KSeFNr);
                AddStylesheetToXmlFile(copiedXmlPath);
            }
            catch(Exception)
            {
                throw;
            }
            
        }

        private string CopyXslToTarget(string targetFolder)
        {
            string basePath = AppDomain.CurrentDomain.BaseDirectory;
            string originalXslPath = Path.Combine(basePath, "Scheme", XslFileName);
            string copiedXslPath = Path.Combine(targetFolder, XslFileName);
            // Passing true overwrites an earlier copy. A missing source file under Scheme throws,
            // and the exception propagates out of CreateView.
            File.Copy(originalXslPath, copiedXslPath, true);
            return copiedXslPath;
        }

        private string SaveInvoiceXml(string xml, string targetFolder, string nrKsef)
        {
            string xmlPath = Path.Combine(targetFolder, XmlFileName);
            // Parse throws on malformed XML, so no preview file is written in that case.
            XDocument doc = XDocument.Parse(xml);
            // AddFirst makes NrKSeF the first child of the root. The element is created without a
            // namespace, so it lands in the empty namespace even when the root has a default
            // namespace.
            doc.Root.AddFirst(new XElement("NrKSeF", nrKsef));
            doc.Save(xmlPath);
            return xmlPath;
        }

        private void AddStylesheetToXmlFile(string xmlPath)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(xmlPath);
            // Only top-level nodes are checked. An existing stylesheet instruction makes the
            // method return without saving, so repeated calls do not add a duplicate.
            foreach (XmlNode node in xmlDocument.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.ProcessingInstruction && node.Name == "xml-stylesheet")
                {
                    return;
                }
            }

            var xsltLine = xmlDocument.CreateProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"./" + XslFileName + "\"");
            XmlNode firstNode = xmlDocument.FirstChild;

            // An XML declaration must stay the first node, so the instruction goes after it when
            // one is present and before the first node otherwise.
            if (firstNode is XmlDeclaration)
            {
                xmlDocument.InsertAfter(xsltLine, firstNode);
            }
            else
            {
                xmlDocument.InsertBefore(xsltLine, firstNode);
            }

            xmlDocument.Save(xmlPath);
        }

        public string TransformXmlToHtml(string xmlPath, string xslPath)
        {
            XslCompiledTransform transform = new XslCompiledTransform();
            transform.Load(xslPath);

            using (var sw = new StringWriter())
            using (var writer = XmlWriter.Create(sw, transform.OutputSettings))
            {
                transform.Transform(xmlPath, writer);
                return sw.ToString();
            }
        }
    }
}
