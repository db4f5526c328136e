/*
 * Builds per-document status records from one FTP folder and writes XML back to it. The
 * constructor reads the FTP domain, login and password from the reader's settings and creates the
 * FtpService used by every later call. GetAllStatusesAsync turns each downloaded JSON file into a
 * record and then passes the list to CheckXmlNames, which adds records for matching XML files that
 * have no JSON. UploadDocumentAsync writes a record's XmlContent into the folder.
 */
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.XMLDataModels;
using ImportJPK.DataModels;
using ImportJPK.DataModels.XMLDataModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using static System.Net.WebRequestMethods;
using System.Windows.Media.Animation;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using IntegratorKSeF.DataModels.AkceptujFakturyFtp.Models;
using ImportJPK.DataModels.XMLDataModels;
using System.Net.Http;

namespace IntegratorKSeF.DataModels.AkceptujFakturyFtp
{
    internal class DocumentService
    {
        private ImportJPK.DataModels.XMLDataModels.XMLReader Reader { get; }
        private readonly FtpService _ftpService;
        /// <summary>
        /// The settings are read only once, here, so changed FTP settings need a new
        /// DocumentService. If the domain, login or password is empty, the FtpService has no
        /// client, and DownloadAllFiles and UploadFile then throw a message asking to configure
        /// FTP.
        /// </summary>
        public DocumentService(ImportJPK.DataModels.XMLDataModels.XMLReader reader)
        {
            Reader = reader;
            AkceptujfakturySettings settings = Reader.GetAkceptujfakturySettings();
            _ftpService = new FtpService(settings.FtpDomain, settings.Login, settings.Password);
        }
        /// <summary>
        /// DownloadAllFiles keys results by full remote path, so only the name without its
        /// extension becomes FileName; for example, "/dir/X1.json" gives "X1". Any parse failure
        /// yields metadata holding only Constants.defaultAkcStatus, so every downloaded file still
        /// produces exactly one record. That includes a JSON literal null, which leaves
        /// documentMetadata null and throws on the status check.
        /// </summary>
        public async Task<IEnumerable<DocumentRecord>> GetAllStatusesAsync(string path, List<Faktura_KSeF> invoices)
        {
            var files = await _ftpService.DownloadAllFiles(path);
            var xmlFileNames = _ftpService.GetXmlFileNames(path);

            List<DocumentRecord> documents = new List<DocumentRecord>();

            foreach (var jsonFile in files)
            {
                string baseName = Path.GetFileNameWithoutExtension(jsonFile.Key);
                DocumentMetadata documentMetadata = new DocumentMetadata();
                try
                {
                    documentMetadata = JsonSerializer.Deserialize<DocumentMetadata>(jsonFile.Value);
                    // The "do akceptacji" status is replaced with Constants.defaultAkcStatus, so
                    // callers see it under the same value as the fallback.
                    if(documentMetadata.StatusDokumentu == "do akceptacji")
                        documentMetadata.StatusDokumentu = Constants.defaultAkcStatus;
                }
                catch (Exception ex)
                {
                    documentMetadata = new DocumentMetadata
                    {
                        StatusDokumentu = Constants.defaultAkcStatus
                    };
                }
                documents.Add(new DocumentRecord
                {
                    FileName = baseName,
                    Metadata = documentMetadata
                });
            }

            this.CheckXmlNames(xmlFileNames, invoices, documents);
            return documents;
        }
        /// <summary>
        /// Adds a default-status record for each XML name that equals some invoice KSeFNr and has
        /// no record yet; it changes the passed list and returns that same list. Both comparisons
        /// are ordinal and case-sensitive, although the name set itself ignores case; for example,
        /// XML "x1" is skipped when the invoice KSeFNr is "X1".
        /// </summary>
        public List<DocumentRecord> CheckXmlNames(HashSet<string> xmlFileNames, List<Faktura_KSeF> invoices, List<DocumentRecord> documents)
        {
            foreach (var xmlFileName in xmlFileNames)
            {
                if (!invoices.Select(a => a.KSeFNr).Contains(xmlFileName))
                    continue;
                var document = documents.FirstOrDefault(d => d.FileName == xmlFileName);
                if (document == null)
                    documents.Add(new DocumentRecord
                    {
                        FileName = xmlFileName,
                        Metadata = new DocumentMetadata
                        {
                            StatusDokumentu = Constants.defaultAkcStatus
                        }
                    });
                    
            }
            return documents;
        }
        /// <summary>
        /// Changes every "/" in the record's own FileName to ";", because a slash would be read as
        /// a path separator, and then uploads to path + "/" + name + ".xml". For example, "A/1" is
        /// written as path + "/A;1.xml". The method runs synchronously and returns once UploadFile
        /// has finished.
        /// </summary>
        public void UploadDocumentAsync(string path, DocumentRecord document)
        {
            document.FileName = document.FileName.Replace("/", ";");
            string filePath = path + "/" + document.FileName + ".xml";
            _ftpService.UploadFile(filePath, document.XmlContent);
        }
    }
}
