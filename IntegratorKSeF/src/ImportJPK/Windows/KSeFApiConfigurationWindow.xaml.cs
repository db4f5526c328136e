/*
 * Lets the user authenticate against the KSeF service and then download the invoices for a date
 * range. The constructor fixes the server and the authorization mode. Loaded then authenticates,
 * either reusing MainWindow's session token when the server reports it active or running a fresh
 * authorization. ConnectButton_Click calls LoadFactures2, which does the following in order:
 * fetches the service's encryption certificate, derives a symmetric key, requests an export, polls
 * its status, downloads the encrypted package into one file, decrypts it to a zip and reads the
 * invoices. The invoices go to the owning MainWindow. Several values are process-wide statics: the
 * session token, the HTTP base URL and public key, and the request counters on Constants.
 */
using IntegratorKSeF.DataModels.KSeF;
using IntegratorKSeF.DataModels.KSeF2._0.Cryptography;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using ImportJPK.DataModels.KSeF;
using IntegratorKSeF.DataModels.KSeF2._0;
using IntegratorKSeF.DataModels.XMLDataModels;
using KSeF.Helpers;
using KSeF.Tools;
using MonitorLicencji;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ImportJPK.DataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using ImportJPK.DataModels.XMLDataModels;
using ImportJPK.Tools;

namespace ImportJPK.Windows
{
    public partial class KSeFApiConfigurationWindow : Window
    {
        /// <summary>
        /// Static, so it is shared by every instance of this window. It is filled either by
        /// Authenticate or by copying MainWindow.SessionToken in ConfLoaded, and
        /// ConnectButton_Click passes it to FactureInitializer.
        /// </summary>
        private static string SessionToken { get; set; }
        private FactureInitializer FactureInitializer { get; set; }
        /// <summary>
        /// Holds either a CertAuthorization or a token-based KSeFAuthorizationv2, chosen in the
        /// constructor from AuthType. ConfLoaded and Authenticate work through it without knowing
        /// which one it is.
        /// </summary>
        private KSeFAuthorizationv2 authorization { get; set; }
        private KSeFAuthorization authorizationv1 { get; set; }
        public string ElementReferenceNumber { get; set; }
        public ExportInvoiceQuery ExportInvoiceQuery { get; set; }
        public FactureAsyncRequest FactureAsyncResponse { get; set; }
        /// <summary>
        /// Written by the polling loop on a worker thread and read back on the UI thread after that
        /// loop's task has been awaited.
        /// </summary>
        private InvoiceExportStatusResponse InvoiceExportStatusResponse { get; set; }
        private KSeFApiSettings Settings { get; set; }
        private CertificateSettings CertificateSettings { get; set; }
        private XMLReader Reader { get; set; }
        private Operation Operation { get; set; }
        private KSeFAuthorizationType AuthType { get; set; }
        /// <summary>
        /// Replaced by a new source on load and at each download start, so CancelOperation cancels
        /// only the operation that started last.
        /// </summary>
        private CancellationTokenSource _tokenSource = null;
        private int requestSleep = 3000;
        /// <summary>
        /// Holds the downloaded package parts appended in order. File.Create truncates it on every
        /// run.
        /// </summary>
        private string zipPath = XMLReader.FolderPath + @"\Faktury.zip.aes";
        /// <summary>
        /// Receives the decrypted zip that MyFile.readZipFile2 reads. With
        /// Constants.ProcessLocalfiles set, the copy left by an earlier run is read instead.
        /// </summary>
        private string invoicesOutputPath = XMLReader.FolderPath + @"\Faktury.zip";

        public KSeFApiConfigurationWindow(string nip, SerwerKsefType serverType, Operation operation, KSeFAuthorizationType authType)
        {
            InitializeComponent();
            SerwerTypeTB.Text = serverType.ToDescription();
            // The default range runs from two months ago to today.
            StartDate.SelectedDate = DateTime.Now.AddMonths(-2);
            EndDate.SelectedDate = DateTime.Now;
            Reader = new XMLReader(nip);
            Operation = operation;
            AuthType = authType;
            // Only Operation.Sell shows the Sprztitle heading; every other operation shows
            // Zaktitle.
            if (operation == Operation.Sell)
            {
                Sprztitle.Visibility = Visibility.Visible;
                Zaktitle.Visibility = Visibility.Hidden;
            }
            else
            {
                Zaktitle.Visibility = Visibility.Visible;
                Sprztitle.Visibility = Visibility.Hidden;
            }
            Settings = Reader.GetKSeFApiSettings(serverType);
            CertificateSettings = Reader.GetCertificateSettings(serverType);
            // Overwrites whatever server type the stored settings carry with the one this window
            // was opened for.
            Settings.ServerType = serverType;
            // Must run before any request, because it sets the static base URL and public key that
            // all later HTTP calls use.
            ChooseKsefServer(serverType);
            // Certificate mode takes the certificate path, key path and password from
            // CertificateSettings. Token mode uses the token and NIP stored in Settings rather
            // than the nip argument.
            if (AuthType == KSeFAuthorizationType.Certificate)
                authorization = new CertAuthorization(nip, CertificateSettings.CertPath, CertificateSettings.KeyPath, CertificateSettings.Password, serverType);
            else
                authorization = new KSeFAuthorizationv2(Settings.Token, Settings.Nip, serverType);
            // Authorization is deferred until the window has loaded, so its status controls can
            // already show progress.
            Loaded += ConfLoaded;
        }
        private void ChooseKsefServer(SerwerKsefType serverType)
        {
            // Changes process-wide state. A server type not listed here leaves the previous URL
            // and key in place.
            switch (serverType)
            {
                case SerwerKsefType.Test:
                    HttpRequest.baseUrl = HttpRequest.KSeFUrls[SerwerKsefType.Test];
                    KSeFHelper.publicKey = Constants.publicKeyTest;
                    break;
                case SerwerKsefType.Demo:
                    HttpRequest.baseUrl = HttpRequest.KSeFUrls[SerwerKsefType.Demo];
                    KSeFHelper.publicKey = Constants.publicKeyDemo;
                    break;
                case SerwerKsefType.Produkcja:
                    HttpRequest.baseUrl = HttpRequest.KSeFUrls[SerwerKsefType.Produkcja];
                    KSeFHelper.publicKey = Constants.publicKeyProd;
                    break;
            }
        }

        /// <summary>
        /// Reports success only when a session token already exists. Otherwise the indicator stays
        /// yellow and the progress bar stays indeterminate.
        /// </summary>
        private async void AuthoriseButton_Click(object obj, RoutedEventArgs e)
        {
            StatusLab.Content = "Trwa autoryzacja";
            ProgressBar.IsIndeterminate = true;
            StatusLogAuth.BorderBrush = new SolidColorBrush(Colors.Yellow);
            if (!string.IsNullOrEmpty(SessionToken))
            {
                MainWindow.SessionToken = SessionToken;
                StatusLab.Content = "Udało się zautoryzować";
                StatusLogAuth.BorderBrush = new SolidColorBrush(Colors.Green);
                ProgressBar.IsIndeterminate = false;
            }
        }

        private async void ConnectButton_Click(object sender, RoutedEventArgs  e)
        {
            List<Faktura> oldKsefInvoices = new List<Faktura>();
            List<Faktura_KSeF> newKsefInvoices = new List<Faktura_KSeF>();
            _tokenSource = new CancellationTokenSource();
            CancellationToken token = _tokenSource.Token;
            DateTime? startDate = StartDate.SelectedDate;
            DateTime? endDate = EndDate.SelectedDate;
            // The selected dates may be null and are passed to FactureInitializer as they are,
            // together with the current session token.
            FactureInitializer = new FactureInitializer(SessionToken, startDate, endDate);
            newKsefInvoices = await LoadFactures2(token);
            // When there is any invoice, the owner must be a MainWindow for the cast to succeed.
            // It receives the list, the date range and the operation, and the window closes in
            // both branches.
            if (newKsefInvoices.Count > 0 || oldKsefInvoices.Count > 0)
            {
                MainWindow mw = (MainWindow)Owner;
                mw.KSeFApiGetFaktury2(startDate, endDate, newKsefInvoices, Operation);
                Close();
            }
            else
            {
                MessageWindow.Show("Brak faktur zwryfikuj dane wejsciowe");
                Close();
            }
        }
        /// <summary>
        /// Returns an empty list if any step throws, if the export never reaches status 200, if the
        /// download is cancelled, or if it has no parts. When Constants.ProcessLocalfiles is set, it skips the service and only
        /// reads the existing invoicesOutputPath.
        /// </summary>
        private async Task<List<Faktura_KSeF>> LoadFactures2(CancellationToken cancelToken)
        {
            try
            {
                if (!Constants.ProcessLocalfiles)
                {
                    // Takes the first certificate whose usage includes SymmetricKeyEncryption.
                    // GetEncryptionData uses it to produce the key, the IV and the EncryptionInfo
                    // sent with the export request.
                    CertificateResponse cert = 
                        (await KSeFAuthorizationv2.GetCerts())
                        .FirstOrDefault(a => a.usage.Contains("SymmetricKeyEncryption"));
                    MyCryptoService cryptoService = new MyCryptoService();
                    EncryptionData encryptionData = cryptoService.GetEncryptionData(cert.certificate);  

                    ProgressBar.IsIndeterminate = true;
                    CancelOperationButt.Visibility = Visibility.Visible;

                    StatusLab.Content = "Operacja pobrania faktur rozpoczęła się";

                    // Only the Filters of this query go into the request. The encryption comes
                    // from encryptionData.
                    ExportInvoiceQuery = FactureInitializer.GetQueryElementRefNum2(Operation, encryptionData);
                    ProgressBar.Value = 20;
                    InvoiceExportRequest req = new InvoiceExportRequest
                    {
                        Encryption = encryptionData.EncryptionInfo,
                        Filters = ExportInvoiceQuery.Filters
                    };
                    // A static counter of export requests, paired with requestStatusCount below,
                    // which counts status polls.
                    Constants.requestBatchCount++;

                    ExportInvoicesResponse response = await FactureInitializer.ExportInvoiceAsync(req);

                    // Polls on a worker thread every 5 seconds while the status is 100 (in progress),
                    // until cancellation is seen. Cancellation is checked only after a status call,
                    // so one more request can follow a cancel.
                    await Task.Factory.StartNew(() => {
                        // The blocking Wait and Result calls run on the thread-pool thread started
                        // by StartNew, so the UI thread stays free while the loop polls.
                        do
                        {
                            
                            Task.Delay(5000).Wait();

                            InvoiceExportStatusResponse =  FactureInitializer.GetInvoiceExportStatusAsync(response.ReferenceNumber).Result;
                            // Any code other than 100 or 200 also ends the loop. That status then
                            // fails the check below and leads to an empty list.
                            if (InvoiceExportStatusResponse.Status.code == 200)
                            {
                                break;
                            }
                            if (cancelToken.IsCancellationRequested)
                            {
                                MessageBox.Show("Proces został anulowany");
                                break;
                            }

                            Constants.requestStatusCount++;
                        }
                        while (InvoiceExportStatusResponse.Status.code == 100);
                     });

                    // Reached by every exit from the polling loop, including cancellation and
                    // error codes.
                    ProgressBar.Value = 100;

                    CancelOperationButt.IsEnabled = true;
                    ExitButton.IsEnabled = true;
                    ProgressBar.IsIndeterminate = false;
                    CancelOperationButt.Visibility = Visibility.Hidden;

                    // The parts are appended to a single file in OrdinalNumber order.
                    // DecryptAesFile then decrypts that file as a whole with the key and IV from
                    // encryptionData.
                    if (InvoiceExportStatusResponse.Status.code == 200 && InvoiceExportStatusResponse?.Package.Parts != null)
                    {
                        using (FileStream output = File.Create(zipPath))
                        foreach (InvoicePackagePart part in InvoiceExportStatusResponse.Package.Parts.OrderBy(p => p.OrdinalNumber))
                        {
                            StatusLab.Content = $"Pobieram część {part.OrdinalNumber} z {InvoiceExportStatusResponse.Package.Parts.Count}";
                            
                            // Clearing the default headers affects the shared client, so later
                            // calls through it lack them unless something sets them again.
                            HttpRequest.client.DefaultRequestHeaders.Clear();
                            var data = await HttpRequest.client.GetByteArrayAsync(part.Url);
                            output.Write(data, 0, data.Length);
                          
                            // After a cancel, the parts already written are closed and nothing
                            // is decrypted or read.
                            if (cancelToken.IsCancellationRequested)
                            {
                                MessageBox.Show("Proces został anulowany");
                                return new List<Faktura_KSeF>();
                            }
                        }
                        cryptoService.DecryptAesFile(zipPath, invoicesOutputPath, encryptionData.CipherKey, encryptionData.CipherIv);
                        StatusLab.Content = "Pobrano faktury z systemu KSeF, trwa synchronizacja danych ...";
                        ProgressBar.IsIndeterminate = true;
                    }
                    else
                        return new List<Faktura_KSeF>();
                }
                // In local-files mode control comes straight here.
                return MyFile.readZipFile2(invoicesOutputPath, Operation);
            }
            catch (Exception e)
            {
                // The exception itself is not shown; the user sees only a generic message and the
                // caller gets an empty list.
                MessageBox.Show("Bład podczas pobierania faktur");
                return new List<Faktura_KSeF>();
            }
        }
        private async Task Authenticate(CancellationToken cancelToken)
        {
            StatusLogAuth.BorderBrush = new SolidColorBrush(Colors.Yellow);

            try
            {
                // The token is also published to MainWindow.SessionToken, even when it is empty.
                // Closing the window here does not stop the caller: ConfLoaded continues after
                // this method returns.
                SessionToken = await authorization.Authorize(cancelToken);
                MainWindow.SessionToken = SessionToken;
                if (SessionToken == "" || SessionToken == null)
                    Close();
            }
            catch (Exception e)
            {
                ProgressBar.IsIndeterminate = false;
                MessageWindow.Show("Wystąpił problem z autoryzacją. Błąd: " + e.Message);
                Close();
            }
        }

        private async void ConfLoaded(object o, EventArgs ea)
        {
            _tokenSource = new CancellationTokenSource();
            CancellationToken token = _tokenSource.Token;
            CancelOperationButt.Visibility = Visibility.Visible;
            StatusLab.Content = "Trwa autoryzacja";
            ProgressBar.IsIndeterminate = true;
            GetFactureButt.IsEnabled = false;

            // MainWindow's token is reused only when SessionIsActive confirms it. Otherwise the
            // window authorizes again with the current cancellation token.
            if (!string.IsNullOrEmpty(MainWindow.SessionToken))
            {
                if (await authorization.SessionIsActive())
                    SessionToken = MainWindow.SessionToken;
                else
                    await Authenticate(token);
            }
            else
                await Authenticate(token);

            StatusLab.Content = "Udało się zautoryzować";
            GetFactureButt.IsEnabled = true;
            StatusLogAuth.BorderBrush = new SolidColorBrush(Colors.Green);
            ProgressBar.IsIndeterminate = false;
            CancelOperationButt.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The two buttons stay disabled until LoadFactures2 re-enables them after polling ends.
        /// </summary>
        private void CancelOperation(object o, EventArgs ea)
        {
            _tokenSource.Cancel();
            StatusLab.Content = "Trwa anulowanie operacji";
            CancelOperationButt.IsEnabled = false;
            ExitButton.IsEnabled = false;
        }

        private void ExitWindow(object o, EventArgs ea)
        {
            // Cancels the current token source first. It is non-null once ConfLoaded has run.
            CancelOperation(o, ea);
            Close();
        }
    }
}
