/*
 * Models the reply that describes an asynchronous invoice query: its processing code and
 * description, its reference numbers and the list of downloadable parts. FactureInitializer fills
 * it from JSON with Newtonsoft.Json, and DownloadZip walks its partList.
 */
using System;
using System.Collections.Generic;

namespace ImportJPK.DataModels.KSeF
{
    public class HashSHA
    {
        public string algorithm { get; set; }
        public string encoding { get; set; }
        public string value { get; set; }
    }
    /// <summary>
    /// One downloadable slice of the query result. DownloadZip appends partReferenceNumber to the
    /// fetch path and writes the parts in list order.
    /// </summary>
    public class PartList
    {
        public string partReferenceNumber { get; set; }
        public string partName { get; set; }
        public int partNumber { get; set; }
        public DateTime partRangeFrom { get; set; }
        public DateTime partRangeTo { get; set; }
        public DateTime partExpiration { get; set; }
        public PlainPartHash plainPartHash { get; set; }
    }
    /// <summary>
    /// Hash and size of one part's file; HashSHA carries the algorithm, encoding and value as text.
    /// </summary>
    public class PlainPartHash
    {
        public HashSHA hashSHA { get; set; }
        public int fileSize { get; set; }
    }

    public class FactureAsyncRequest {
        public DateTime timestamp { get; set; }
        public string referenceNumber { get; set; }
        public int processingCode { get; set; }
        public string processingDescription { get; set; }
        public string elementReferenceNumber { get; set; }
        public int numberOfParts { get; set; }
        public int numberOfElements { get; set; }
        public List<PartList> partList { get; set; }

    }
}
