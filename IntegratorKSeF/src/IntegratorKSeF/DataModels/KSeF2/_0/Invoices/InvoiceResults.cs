using System;
using System.Collections.Generic;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    /// <summary>
    /// Odpowiedź z operacji eksportu faktur
    /// </summary>
    public class ExportInvoicesResponse
    {
        /// <summary>
        /// Numer referencyjny eksportu
        /// </summary>
        public string ReferenceNumber { get; set; }
    }

    /// <summary>
    /// Odpowiedź ze statusem eksportu faktur
    /// </summary>
    public class InvoiceExportStatusResponse
    {
        /// <summary>
        /// Status eksportu
        /// </summary>
        public Status Status { get; set; }
        
        /// <summary>
        /// Data zakończenia eksportu
        /// </summary>
        public DateTimeOffset? CompletedDate { get; set; }
        
        /// <summary>
        /// Informacje o pakiecie z eksportovanymi fakturami
        /// </summary>
        public InvoicePackage Package { get; set; }
    }

    /// <summary>
    /// Informacje o pakiecie eksportu faktur
    /// </summary>
    public class InvoicePackage
    {
        /// <summary>
        /// Liczba faktur w pakiecie
        /// </summary>
        public long InvoiceCount { get; set; }
        
        /// <summary>
        /// Całkowity rozmiar pakietu w bajtach
        /// </summary>
        public long Size { get; set; }
        
        /// <summary>
        /// Części pakietu z danymi faktur
        /// </summary>
        public List<InvoicePackagePart> Parts { get; set; }
        
        /// <summary>
        /// Czy lista faktur została obcięta
        /// </summary>
        public bool IsTruncated { get; set; }
        
        /// <summary>
        /// Date markers of the last invoice included in the package.
        /// </summary>
        public DateTimeOffset? LastIssueDate { get; set; }
        public DateTimeOffset? LastInvoicingDate { get; set; }
        public DateTimeOffset? LastPermanentStorageDate { get; set; }
    }

    /// <summary>
    /// Część pakietu z faktur eksportu
    /// </summary>
    public class InvoicePackagePart
    {
        /// <summary>
        /// Numer porządkowy części
        /// </summary>
        public int OrdinalNumber { get; set; }
        
        /// <summary>
        /// Nazwa części pakietu
        /// </summary>
        public string PartName { get; set; }
        
        /// <summary>
        /// Metoda dostępu do części pakietu (GET, PUT, etc.)
        /// </summary>
        public string Method { get; set; }
        
        /// <summary>
        /// URL do pobrania części pakietu
        /// </summary>
        public Uri Url { get; set; }
        
        /// <summary>
        /// Rozmiar części w bajtach
        /// </summary>
        public long PartSize { get; set; }
        
        /// <summary>
        /// Hash części (Base64)
        /// </summary>
        public string PartHash { get; set; }
        
        /// <summary>
        /// Rozmiar zaszyfrowanej części w bajtach
        /// </summary>
        public long EncryptedPartSize { get; set; }
        
        /// <summary>
        /// Hash zaszyfrowanej części (Base64)
        /// </summary>
        public string EncryptedPartHash { get; set; }
        
        /// <summary>
        /// Data wygaśnięcia URL
        /// </summary>
        public DateTimeOffset ExpirationDate { get; set; }
    }
}
