/*
 * Talks to the KSeF invoice-query endpoints to start queries, read their status and download
 * result files, using the session token given at construction. Each network method calls
 * HttpRequest.Create first and then one of HttpRequest's send methods. The Endpoints-based flow
 * runs GetQueryElementRefNum, then GetPartElementReferenceNumber to learn the parts, then
 * DownloadZip, which calls FetchAsyncFacture once per part. The Endpointsv2-based methods build or
 * send an export request and read its status. On an HTTP failure each of these methods shows the
 * response text in a MessageWindow and returns null.
 */
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.Windows;
using IntegratorKSeF.DataModels.KSeF2._0.Cryptography;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.KSeF2._0;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;
using System.Security.Cryptography;
using AccSchemas = ImportJPK.DataModels.XMLDataModels.AccSchemas;

namespace ImportJPK.DataModels.KSeF
{
    //bulk download and getting status of batch files
    internal class FactureInitializer
    {
        /// <summary>
        /// Both dates are nullable but are read with .Value. StartDate must be set for both query
        /// builders, and EndDate for GetQueryElementRefNum2; otherwise InvalidOperationException is
        /// thrown.
        /// </summary>
        private DateTime? StartDate { get; set; }
        private DateTime? EndDate { get; set; }
        /// <summary>
        /// The Endpoints-based calls pass this token to HttpRequest.Create as the third argument;
        /// the Endpointsv2-based calls pass it as the fifth.
        /// </summary>
        private string SessionToken { get; set; }

        public FactureInitializer(string sessionToken, DateTime? startDate, DateTime? endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
            SessionToken = sessionToken;
        }

/// <summary>
/// get element reference number for downloading facture
/// </summary>
/// <param name="operation"></param>
/// <returns>element reference number of batch element</returns>
public async Task<string> GetQueryElementRefNum(AccSchemas.Operation operation)
        {
            // Only the first two entries are read: a Buy operation picks subject2 and every other
            // operation picks subject1.
            var subjectTable = new string[4] { "subject1", "subject2", "subject3", "subjectAuthorized" };
            HttpRequest.Create(Endpoints.FactureGetAsyncEndpoint, "application/json", SessionToken, "", "");
            var now = DateTime.Now;
            // Rebuilds the current local time without its fractional second, e.g. 14:05:33.789
            // becomes 14:05:33. The implicit conversion to DateTimeOffset then applies the local
            // offset.
            DateTimeOffset dateTimeTo = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            // The query covers acquisitions from StartDate up to that second; EndDate is not used
            // here.
            var body = new FactureRequestClass()
            {

                queryCriteria = new QueryCriteria() { 
                    subjectType = operation == AccSchemas.Operation.Buy ? subjectTable[1] : subjectTable[0], 
                    type = "incremental", 
                    acquisitionTimestampThresholdFrom = StartDate.Value,
                    acquisitionTimestampThresholdTo = dateTimeTo
                }
            };
            var jsonBody = Converter.ConvertObjectToJson(body);
            (bool success, var response) = await HttpRequest.SendAsync(HttpMethod.Post, jsonBody);
            // On failure the raw response is shown to the user and null is returned, so callers
            // must check for null before using the reference number.
            if (!success)
            {
                MessageWindow.Show(response);
                return null;
                
            }
            // The reply is read with Newtonsoft.Json. Its default property matching ignores case,
            // so the lower-case model names match the JSON.
            var result = Newtonsoft.Json.JsonConvert.DeserializeObject<FactureAsyncRequest>(response);


            return result.elementReferenceNumber;
        }

       
        /// <summary>
        /// Builds the v2 export filter without sending anything. Sell maps to Subject1 and any
        /// other operation to Subject2, the range runs by issue date from StartDate to EndDate, and
        /// the supplied encryption data is attached.
        /// </summary>
        public ExportInvoiceQuery GetQueryElementRefNum2(AccSchemas.Operation operation, EncryptionData encryptionData)
        {
            var result = new ExportInvoiceQuery()
            {
                EncryptionData = encryptionData,
                Filters = new InvoiceQueryFilters()
                {
                    SubjectType = operation == AccSchemas.Operation.Sell ? SubjectType.Subject1 : SubjectType.Subject2,
                    DateRange = new DateRange()
                    {
                        From = StartDate.Value,
                        To = EndDate.Value,
                        DateType = DateType.Issue
                    }
                }
            };
            return result;
        }


        /// <summary>
        /// elementReferenceNumber is the query's element reference number; it goes into the path
        /// without escaping.
        /// </summary>
        public async Task<FactureAsyncRequest> GetPartElementReferenceNumber(string elementReferenceNumber)
        {
            HttpRequest.Create(Endpoints.FactureAsyncStatusEndpoint + "/" + elementReferenceNumber, "application/json", SessionToken, "", "");
            (bool success, var response) = await HttpRequest.SendAsync(HttpMethod.Get, null);
            if (!success)
            {
                MessageWindow.Show(response);
                return null;

            }
            // Null is returned on HTTP failure; otherwise the result's elementReferenceNumber and
            // partList are the inputs DownloadZip takes.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<FactureAsyncRequest>(response);
        }


        /// <summary>
        /// Reads an export's status with a GET on the exports path plus the reference number.
        /// EscapeDataString keeps the reference a single path segment, e.g. "a/b" becomes "a%2Fb".
        /// </summary>
        public async Task<InvoiceExportStatusResponse> GetInvoiceExportStatusAsync(string operationReferenceNumber)
        {
            //https://api-test.ksef.mf.gov.pl/v2/invoices/exports/{referenceNumber}

            string url = Endpointsv2.GetInvoiceExport + "/" + Uri.EscapeDataString(operationReferenceNumber); 

            HttpRequest.Create(url, "application/json", "", "", SessionToken);
            (bool success, var response) = await HttpRequest.SendAsync(HttpMethod.Get, null);
            if (!success)
            {
                MessageWindow.Show(response);
                return null;
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<InvoiceExportStatusResponse>(response);
        }


        /// <summary>
        /// Serialises the request with Converter's shared options, so null properties are left out
        /// of the body, then POSTs it to the exports path. The reply is read with Newtonsoft.Json.
        /// </summary>
        public async Task<ExportInvoicesResponse> ExportInvoiceAsync(InvoiceExportRequest exportInvoiceQuery)
        {
            HttpRequest.Create(Endpointsv2.GetInvoiceExport, "application/json", "", "", SessionToken);


            var jsonBody = Converter.ConvertObjectToJson(exportInvoiceQuery);
            (bool success, var response) = await HttpRequest.SendAsync(HttpMethod.Post, jsonBody);
            if (!success)
            {
                MessageWindow.Show(response);
                return null;

            }
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ExportInvoicesResponse>(response);
        }




        /// <summary>
        /// Fetches the async facture.
        /// </summary>
        /// <param name="elementReferenceNumber">The element reference number.</param>
        /// <param name="partReferenceNumber">The part reference number.</param>
        /// <returns> stream with facture file (*.bin) </returns>
        public async Task<Stream> FetchAsyncFacture(string elementReferenceNumber, string partReferenceNumber)
        {
            // The path has the shape Fetch/{element}/{part}, and neither number is escaped.
            var address = Endpoints.FactureAsyncFetch + "/" + elementReferenceNumber + "/" + partReferenceNumber;
            HttpRequest.Create(address, "application/octet-stream", SessionToken, "", "");
            return await HttpRequest.SendAsyncWithFileResponse(HttpMethod.Get, null, "application/json");
        }

        /// <summary>
        /// The first part creates zipPath anew and each later part is appended to it. A write
        /// error is thrown to the caller.
        /// </summary>
        public async Task DownloadZip(string zipPath, string elementReferenceNumber, List<PartList> partList)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                int partNo = 0;
                // Parts are fetched one at a time in list order and their bytes are concatenated,
                // so the list must already be in part order. With three parts the file holds part
                // 1, then part 2, then part 3. An empty list leaves zipPath untouched.
                foreach (var part in partList)
                {
                    partNo++;
                    var resp = await FetchAsyncFacture(elementReferenceNumber, part.partReferenceNumber);
                    // Rewinds the stream before copying. Setting Position throws
                    // NotSupportedException if the fetched stream is not seekable.
                    resp.Position = 0;

                    try
                    {
                        // FileShare.Read lets other readers open the file while a part is being
                        // written.
                        using (FileStream fileStream = new FileStream(zipPath, partNo == 1 ? FileMode.Create : FileMode.Append, FileAccess.Write, FileShare.Read))
                        {
                            resp.CopyTo(fileStream);
                            fileStream.Close();
                        }
                    }
                    catch(Exception ex)
                    {
                        throw;
                    }
                }
            }
        }
    }
}
