/*
 * Builds the XML body of a token session request, reads a stored session key, and turns ZIP
 * archives of invoice XML files into invoice objects. Both archive readers walk every entry, read
 * it as text, deserialize it with XmlHelper.FromXml, stamp it with its KSeF number, source XML and
 * operation, and collect it. Entries that fail are gathered and named in one message once the
 * archive is closed. readZipFile builds Faktura objects and derives the counterparty, exchange
 * rate and correction signs itself, while readZipFile2 picks the FA (2) or FA (3) model from the
 * schema code inside each file and leaves mapping to the invoice classes.
 */
using IntegratorKSeF.DataModels.KSeF2._0;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices.Types;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.Windows;
using KSeF.Tools;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Windows;

namespace KSeF.Helpers
{
    internal static class MyFile
    {
        /// <summary>
        /// Relative path, so it resolves against the process's current working directory rather
        /// than the executable's folder.
        /// </summary>
        public static readonly string sessionKeyPath = "./sessionKey.txt";


        /// <summary>
        /// Returns a stream holding the UTF-8 XML, rewound to position 0; the caller owns it and
        /// must dispose it. The challenge, NIP and token are written as given, and the writer
        /// escapes any XML-special characters in them.
        /// </summary>
        public static Stream CreateXmlDoc(string token, string nip, string challenge)
        {
            MemoryStream memoryStream = new MemoryStream();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings
            {
                Indent = true,
                Encoding = System.Text.Encoding.UTF8
            };
            // Disposing the writer flushes it but leaves memoryStream open, because
            // XmlWriterSettings.CloseOutput defaults to false; that is what lets the stream be
            // returned.
            using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
            {
                // Passing true adds standalone="yes" to the XML declaration.
                xmlWriter.WriteStartDocument(true);
                xmlWriter.WriteStartElement("ns3", "InitSessionTokenRequest", XmlNameSpaces.NS3);
                // Declares the default namespace on the root; Challenge, Identifier, DocumentType
                // and Token below are written without a namespace, so they come out unprefixed and
                // fall in this default namespace.
                xmlWriter.WriteAttributeString("xmlns", "", null, "http://ksef.mf.gov.pl/schema/gtw/svc/online/types/2021/10/01/0001");
                xmlWriter.WriteAttributeString("xmlns", "ns2", null, XmlNameSpaces.NS2);
                xmlWriter.WriteAttributeString("xmlns", "ns3", null, XmlNameSpaces.NS3);
                xmlWriter.WriteStartElement("Context", XmlNameSpaces.NS3);
                xmlWriter.WriteElementString("Challenge", challenge);
                xmlWriter.WriteStartElement("Identifier");
                xmlWriter.WriteAttributeString("xmlns", "xsi", null, XmlNameSpaces.NS_XSI);
                // The xsi prefix is declared on this element one line above, so the xsi:type
                // attribute resolves; its value names a type through the ns2 prefix declared on
                // the root.
                xmlWriter.WriteAttributeString("type", XmlNameSpaces.NS_XSI, "ns2:SubjectIdentifierByCompanyType"); // <= TO JEST KLUCZOWE
                // The inner Identifier, in the ns2 namespace, carries the NIP; it sits inside an
                // outer Identifier of the same local name but in the default namespace.
                xmlWriter.WriteElementString("Identifier", XmlNameSpaces.NS2, nip);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement("DocumentType");
                xmlWriter.WriteElementString("Service", XmlNameSpaces.NS2, "KSeF");
                // The form code block is literal text: system code FA (2), schema version 1-0E, a
                // target namespace and value FA; none of it depends on the arguments.
                xmlWriter.WriteStartElement("FormCode", XmlNameSpaces.NS2);
                xmlWriter.WriteElementString("SystemCode", XmlNameSpaces.NS2, "FA (2)");
                xmlWriter.WriteElementString("SchemaVersion", XmlNameSpaces.NS2, "1-0E");
                xmlWriter.WriteElementString("TargetNamespace", XmlNameSpaces.NS2, "http://crd.gov.pl/wzor/2021/11/29/11089/");
                xmlWriter.WriteElementString("Value", XmlNameSpaces.NS2, "FA");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                // Token is the last child of Context, after DocumentType; the two WriteEndElement
                // calls that follow close Context and then the root.
                xmlWriter.WriteElementString("Token", token);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                xmlWriter.Close();
            }
            // Rewinds after writing; without it a reader of the returned stream would start at the
            // end and get no data.
            memoryStream.Position = 0;
            return memoryStream;
        }

        /// <summary>
        /// Returns the first line of the session key file read as UTF-8, or an empty string when
        /// the file does not exist; any further lines are ignored.
        /// </summary>
        public static string GetSessionKeyFromFile()
        {
            var result = "";

            if (File.Exists(sessionKeyPath))
            {
                result = File.ReadAllLines(sessionKeyPath, System.Text.Encoding.UTF8)[0];
            }

            return result;
        }

        /// <summary>
        /// Legacy importer: every archive entry is expected to be one FA (2) invoice XML, named
        /// after its KSeF number. An entry that cannot be read as an invoice is listed as
        /// unsupported; an error in the archive itself is shown, and the invoices read so far are
        /// returned.
        /// </summary>
        public static List<Faktura> readZipFile(string zipPath, Operation operation)
        {
            // Filled as entries succeed and returned on both the normal and the catch path, so a
            // failure midway still yields the earlier invoices.
            List<Faktura> result = new List<Faktura>();
            try
            {
                // A missing archive returns an empty list with no message.
                if (File.Exists(zipPath))
                {
                    List<string> unsupportedFiles = new List<string>();
                    using (var archive = ZipFile.Open(zipPath, ZipArchiveMode.Read))
                    {
                        foreach (var entry in archive.Entries)
                        {
                            // The entry is looked up again by its full path, so entries inside
                            // folders are found as well.
                            var fileInArchive = archive.GetEntry(entry.FullName);
                            using (StreamReader streamReader = new StreamReader(fileInArchive.Open()))
                            {
                                // Only a placeholder; FromXml replaces it in the next steps.
                                Faktura faktura = new Faktura();
                                string xml = streamReader.ReadToEnd();
                                try
                                {
                                    // Any exception from here up to the Add, not only a
                                    // deserialization error, sends the entry to the unsupported
                                    // list instead of stopping the loop.
                                    faktura = XmlHelper.FromXml<Faktura>(xml);
                                    // Invoices of these RodzajFaktury kinds are skipped without a
                                    // trace: they are neither returned nor listed as unsupported.
                                    if (faktura.Fa.RodzajFaktury == "ZAL" || faktura.Fa.RodzajFaktury == "ROZ" ||
                                        faktura.Fa.RodzajFaktury == "UPR" || faktura.Fa.RodzajFaktury == "KOR_ZAL" ||
                                        faktura.Fa.RodzajFaktury == "KOR_ROZ")
                                    {
                                        continue;
                                    }
                                    // CalculateCost runs on the invoice as deserialized, before
                                    // the counterparty, rate and correction signs below are set.
                                    faktura.CalculateCost();
                                    // entry.Name keeps the extension, so an entry 123.xml gets
                                    // NrKsef 123.xml, whereas readZipFile2 strips it.
                                    faktura.NrKsef = entry.Name;
                                    faktura.Operation = operation;
                                    // For a sale the counterparty comes from Podmiot2, otherwise
                                    // from Podmiot1; the party's name goes into Kod.
                                    if (faktura.Operation == Operation.Sell)
                                    {
                                        // The ?. guards only a missing Podmiot;
                                        // DaneIdentyfikacyjne is dereferenced directly, so its
                                        // absence throws and the entry is listed as unsupported.
                                        faktura.Kontrahent.NIP = faktura.Podmiot2?.DaneIdentyfikacyjne.NIP;
                                        faktura.Kontrahent.Kraj = faktura.Podmiot2?.Adres?.KodKraju;
                                        faktura.Kontrahent.Kod = faktura.Podmiot2?.DaneIdentyfikacyjne.Nazwa;
                                        faktura.Kontrahent.Adres = faktura.Podmiot2?.Adres?.AdresL1;
                                    }
                                    else
                                    {
                                        faktura.Kontrahent.NIP = faktura.Podmiot1?.DaneIdentyfikacyjne.NIP;
                                        faktura.Kontrahent.Kraj = faktura.Podmiot1?.Adres?.KodKraju;
                                        faktura.Kontrahent.Kod = faktura.Podmiot1?.DaneIdentyfikacyjne.Nazwa;
                                        faktura.Kontrahent.Adres = faktura.Podmiot1?.Adres?.AdresL1;
                                    }
                                    // SplitAddress runs after all four fields are copied, so it
                                    // works on the address just taken from the invoice.
                                    faktura.Kontrahent.SplitAddress();
                                    // With no name, SymfoniaKod falls back to the NIP; otherwise
                                    // SymfoniaKod is not set here.
                                    if (faktura.Kontrahent.Kod == "" || faktura.Kontrahent.Kod == null) faktura.Kontrahent.SymfoniaKod = faktura.Kontrahent.NIP;
                                    faktura.Xml = xml;
                                    // PLN gives rate 1; any other currency takes the first
                                    // non-zero of KursWalutyZ, KursWalutyZK and the first line's
                                    // KursWaluty. With KursWalutyZ 0 and KursWalutyZK 4.35 the
                                    // rate is 4.35; if all three are 0, Rate.Value keeps whatever
                                    // it held before.
                                    if (faktura.Fa.KodWaluty != "PLN")
                                    {
                                        if (faktura.Fa.KursWalutyZ != 0)
                                        {
                                            faktura.Rate.Value = faktura.Fa.KursWalutyZ;
                                        }
                                        else if (faktura.Fa.KursWalutyZK != 0)
                                        {
                                            faktura.Rate.Value = faktura.Fa.KursWalutyZK;
                                        }
                                        else if ((faktura.Fa.FaWiersz?.FirstOrDefault()?.KursWaluty ?? 0) != 0)
                                        {
                                            faktura.Rate.Value = faktura.Fa.FaWiersz[0].KursWaluty;
                                        }
                                    }
                                    else
                                    {
                                        faktura.Rate.Value = 1;
                                    }
                                    // For a KOR invoice P_9A and P_11 are negated on every line,
                                    // e.g. 2 and 100.00 become -2 and -100.00.
                                    if (faktura.Fa.RodzajFaktury == "KOR")
                                    {
                                        foreach (var item in faktura.Fa.FaWiersz)
                                        {
                                            item.P_9A *= -1;
                                            item.P_11 *= -1;
                                        }
                                    }
                                    result.Add(faktura);
                                }
                                catch (Exception)
                                {
                                    unsupportedFiles.Add(entry.Name);
                                }
                            }
                        }
                    }
                    // All failed entry names appear in one message, comma-separated, for example
                    // a.xml,b.xml.
                    if (unsupportedFiles.Count > 0)
                    {
                        string filesString = String.Join(",", unsupportedFiles.ToArray());
                        MessageBox.Show(filesString, "Nieobsłużone dokumenty");
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // Only the exception message is shown; the partly filled list is returned.
                MessageBox.Show(ex.Message, "Błąd odczytu archiwum");
                return result;
            }
        }



        /// <summary>
        /// Reads each XML entry into a Faktura_KSeF of the matching schema model. .json entries and
        /// texts under 50 characters are skipped without being reported, while parse failures and
        /// unknown schema codes are reported.
        /// </summary>
        public static List<Faktura_KSeF> readZipFile2(string zipPath, Operation operation)
        {
            List<Faktura_KSeF> result = new List<Faktura_KSeF>();
            List<string> unsupportedFiles = new List<string>();

            // A missing archive returns an empty list without any message.
            if (!File.Exists(zipPath))
                return result;
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(zipPath))
                {
                    foreach (var entry in archive.Entries)
                    {
                        // The extension check ignores case, so .JSON entries are skipped too.
                        if (Path.GetExtension(entry.Name).Equals(".json", StringComparison.OrdinalIgnoreCase))
                        {
                            continue; // pomijamy .json
                        }

                        using (Stream stream = entry.Open())
                        using (StreamReader streamReader = new StreamReader(stream))
                        {
                            string xml = streamReader.ReadToEnd();
                            // Whitespace-only text or text of fewer than 50 characters is skipped
                            // silently.
                            if (string.IsNullOrWhiteSpace(xml) || xml.Length < 50)
                            {
                                continue;
                            }

                            try
                            {
                                // The text is parsed here only to trim it and to read the schema
                                // code; a malformed file throws and lands in the unsupported list.
                                XDocument doc = XDocument.Parse(xml);

                                // Trims every text node, so a value such as "  FA  " deserializes
                                // as "FA". The trimmed document is deserialized only on the FA (3)
                                // path; FA (2) reads the raw xml, and both keep the raw text in
                                // Xml.
                                foreach (var node in doc.DescendantNodes().OfType<XText>())
                                {
                                    node.Value = node.Value.Trim();
                                }
                                // The schema code is the kodSystemowy attribute of the first child
                                // of the first child of the root. A missing attribute counts as FA
                                // (3), and a root without such children throws and the entry is
                                // reported. For kodSystemowy="FA (2)" the second branch is taken.
                                string fileSchemaVersion = doc.Root.Elements().ElementAt(0).Elements().ElementAt(0).Attribute("kodSystemowy")?.Value ?? "FA (3)";
                                ///FA (3) schema file
                                
                                if (fileSchemaVersion == "FA (3)")
                                {

                                    // doc.ToString() gives the trimmed markup without an XML
                                    // declaration, which FromXml parses again.
                                    SchemaFa3.Faktura fa3 = XmlHelper.FromXml<SchemaFa3.Faktura>(doc.ToString());
                                    fa3.SchemaType = SchemaType.FA3;
                                    // GetFileNameWithoutExtension drops both folder and extension:
                                    // dir/123.xml gives 123.
                                    fa3.KSeFNr = Path.GetFileNameWithoutExtension(entry.FullName);
                                    fa3.Xml = xml;
                                    fa3.Operation = operation;

                                    // The factory turns the FA (3) model into the Faktura_KSeF
                                    // that is added, and Map is called on that result, not on fa3.
                                    Faktura_KSeF fa = SubTypeInvoiceFactory.CreateInvoiceFromType(fa3);
                                    fa.Map();
                                    result.Add(fa);
                                }
                                else if (fileSchemaVersion == "FA (2)")
                                {
                                    SchemaFa2.Faktura fa = XmlHelper.FromXml<SchemaFa2.Faktura>(xml);
                                    fa.SchemaType = SchemaType.FA2;
                                    fa.KSeFNr = Path.GetFileNameWithoutExtension(entry.FullName);
                                    fa.Xml = xml;
                                    fa.Operation = operation;
                                    // The FA (2) model itself is added to the list after
                                    // MapToBaseInvoice, so it is a Faktura_KSeF.
                                    fa.MapToBaseInvoice();
                                    result.Add(fa);
                                }
                                else unsupportedFiles.Add(entry.Name);

                            }
                            catch (Exception ex)
                            {
                                unsupportedFiles.Add(entry.Name);
                            }


                        }
                    }
                }

                // Reported names are entry.Name values without folder, joined by commas.
                if (unsupportedFiles.Count > 0)
                {
                    string filesString = String.Join(",", unsupportedFiles.ToArray());
                    MessageWindow.Show("Nieobsłużone dokumenty", filesString);
                }

                return result;
            }
            catch (Exception ex)
            {
                MessageWindow.Show("Błąd odczytu archiwum", ex.Message);
                return result;
            }
        }

    }
}
