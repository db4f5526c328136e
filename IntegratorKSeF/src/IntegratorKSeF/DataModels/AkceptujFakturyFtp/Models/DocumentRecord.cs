/*
 * Pairs a document's base file name with its parsed metadata and its XML text for upload.
 */
namespace IntegratorKSeF.DataModels.AkceptujFakturyFtp.Models
{
    internal class DocumentRecord
    {
        public string FileName { get; set; }
        public string XmlContent { get; set; }
        public DocumentMetadata Metadata { get; set; }
    }
}
