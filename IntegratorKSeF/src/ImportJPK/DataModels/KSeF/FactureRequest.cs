/*
 * Models the reply to a synchronous invoice query: paging values plus one header per invoice,
 * holding the issuer and recipient, the amounts and a file hash. Amounts and the invoicing date
 * are kept as text, so any numeric or date handling is left to the code that reads them.
 */
using System;
using System.Collections.Generic;

namespace ImportJPK.DataModels.KSeF
{
    internal class FactureRequest
    {
        public DateTimeOffset timestamp { get; set; }
        public string referenceNumber { get; set; }
        public int numberOfElements { get; set; }
        public int pageSize { get; set; }
        public int pageOffset { get; set; }
        public List<InvoiceHeaderList> invoiceHeaderList { get; set; }
    }

    public class InvoiceHash
    {
        /// <summary>
        /// Same shape as PlainPartHash; HashSHA carries the algorithm, encoding and value.
        /// </summary>
        public HashSHA hashSHA { get; set; }
        public int fileSize { get; set; }
    }

    public class InvoiceHeaderList
    {
        public string invoiceReferenceNumber { get; set; }
        public string ksefReferenceNumber { get; set; }
        public InvoiceHash invoiceHash { get; set; }
        public string invoicingDate { get; set; }
        /// <summary>
        /// Unlike invoicingDate, this value is parsed as a full timestamp with an offset.
        /// </summary>
        public DateTimeOffset acquisitionTimestamp { get; set; }
        public SubjectBy subjectBy { get; set; }
        public SubjectTo subjectTo { get; set; }
        public string net { get; set; }
        public string vat { get; set; }
        public string gross { get; set; }
        public string currency { get; set; }
        public bool faP17Annotation { get; set; }
        public string invoiceType { get; set; }
        public string schemaVersion { get; set; }
    }
    

    public class IssuedByIdentifier
    {
        public string type { get; set; }
        public string identifier { get; set; }
    }

    public class IssuedByName
    {
        public string type { get; set; }
        /// <summary>
        /// Typed as object, so whatever JSON arrives here (null, a string or an object) is kept
        /// without conversion to a fixed type.
        /// </summary>
        public object tradeName { get; set; }
        public string fullName { get; set; }
    }

    public class IssuedToIdentifier
    {
        public string type { get; set; }
        public string identifier { get; set; }
    }

    public class IssuedToName
    {
        public string type { get; set; }
        public object tradeName { get; set; }
        public string fullName { get; set; }
    }

    /// <summary>
    /// Issuer side: the identifier and the name are separate objects, each with its own type field.
    /// </summary>
    public class SubjectBy
    {
        public IssuedByIdentifier issuedByIdentifier { get; set; }
        public IssuedByName issuedByName { get; set; }
    }

    /// <summary>
    /// Recipient side, mirroring SubjectBy with the IssuedTo types.
    /// </summary>
    public class SubjectTo
    {
        public IssuedToIdentifier issuedToIdentifier { get; set; }
        public IssuedToName issuedToName { get; set; }
    }
}
