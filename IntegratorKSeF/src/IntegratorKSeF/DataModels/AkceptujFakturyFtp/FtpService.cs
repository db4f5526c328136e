/*
 * Wraps one FluentFTP client for listing, downloading and uploading files on a configured server.
 * The shared client exists only when host, username and password are all non-empty, and each
 * method connects it on demand. IsFlatCompany, GetDirectoriesUpToSecondLevel and TestConnection
 * disconnect it afterwards, while the other methods leave it open. DownloadAllFiles uses the
 * shared client only for the listing and opens a separate connection for each file, so downloads
 * can run in parallel.
 */
using ImportJPK.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ImportJPK.DataModels.XMLDataModels;
using FluentFTP.Exceptions;
using System.IO;
using System.Net;
using FluentFTP;
using System.Collections.Concurrent;

namespace IntegratorKSeF.DataModels.AkceptujFakturyFtp
{
    public class FtpService
    {
        public readonly FtpClient _client;
        /// <summary>
        /// Port 0 lets FluentFTP pick its default port. If any credential is empty, _client stays
        /// null. Methods that check for this throw a message asking to configure FTP, while
        /// ListFiles, DownloadFile and IsFlatCompany fail with a NullReferenceException.
        /// </summary>
        public FtpService(string host, string username, string password)
        {
            if (!String.IsNullOrEmpty(host) && !String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(password))
            {
                _client = new FtpClient(host, 0)
                {
                    Credentials = new NetworkCredential(username, password)
                };
            }
        }

        /// <summary>
        /// Returns the entry names the server lists for path, connecting first if needed; the
        /// connection is left open.
        /// </summary>
        public IEnumerable<string> ListFiles(string path)
        {
            if(!_client.IsConnected)
                _client.Connect();
            return _client.GetNameListing(path);
        }

        /// <summary>
        /// Downloads one remote file into memory and decodes it as UTF-8; any failure is passed on
        /// to the caller.
        /// </summary>
        public string DownloadFile(string remotePath)
        {
            try
            {
                if (!_client.IsConnected)
                    _client.Connect();
                using (var stream = new MemoryStream())
                {
                    if (!_client.IsConnected)
                        _client.Connect();
                    _client.DownloadStream(stream, remotePath);
                    return Encoding.UTF8.GetString(stream.ToArray());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Downloads every file under path whose full name contains "json" anywhere and returns the
        /// text keyed by full remote path. A file that fails three times is reported in a message
        /// window and left out of the result, so the call as a whole still succeeds.
        /// </summary>
        public async Task<Dictionary<string, string>> DownloadAllFiles(string path)
        {
            if (_client == null)
                throw new Exception("Dane nie zostały wprowadzone. Proszę przejść do ustawień integracji w celu skonfigurowania klienta FTP");
            if (!_client.IsConnected)
                _client.Connect();

            var result = new ConcurrentDictionary<string, string>();
            var items = _client.GetListing(path)
                .Where(i => i.Type == FtpObjectType.File && i.FullName.Contains("json"))
                .ToList();

            // Caps concurrent downloads at six; the release in finally frees a slot even when
            // every attempt for a file fails.
            var semaphore = new SemaphoreSlim(6);

            var tasks = items.Select(async item =>
            {
                await semaphore.WaitAsync();
                try
                {
                    await Task.Delay(50);

                    // The wait grows with each attempt: 500 ms after the first failure and 1000 ms
                    // after the second. The third failure shows the message and ends the loop.
                    int maxRetries = 3;
                    for (int attempt = 1; attempt <= maxRetries; attempt++)
                    {
                        try
                        {
                            // The blocking FluentFTP calls run on a pool thread, so the semaphore
                            // wait and the delays stay asynchronous.
                            await Task.Run(() =>
                            {
                                using (var memStream = new MemoryStream())
                                using (var client = new FtpClient(_client.Host, _client.Credentials))
                                {
                                    client.Connect();
                                    client.DownloadStream(memStream, item.FullName);
                                    // ConcurrentDictionary lets parallel tasks store results
                                    // without a lock; it is copied to a plain Dictionary before
                                    // returning.
                                    result[item.FullName] = Encoding.UTF8.GetString(memStream.ToArray());
                                    client.Disconnect();
                                }
                            });
                            break;
                        }
                        catch (Exception ex)
                        {
                            if (attempt == maxRetries)
                            {
                                MessageWindow.Show("Błąd " + item.FullName + ": " + ex.Message);
                            }
                            else
                            {
                                await Task.Delay(500 * attempt);
                            }
                        }
                    }
                }
                finally
                {
                    semaphore.Release();
                }
            });

            await Task.WhenAll(tasks);

            return result.ToDictionary(x => x.Key, x => x.Value);
        }
        /// <summary>
        /// Returns true when the folder "/" + nip holds a file named firma.json, in any letter
        /// case, and disconnects after the listing succeeds.
        /// </summary>
        public bool IsFlatCompany(string nip)
        {
            if (!_client.IsConnected)
                _client.Connect();
            bool ret = _client.GetListing("/" + nip).Any(i => i.Type == FtpObjectType.File && i.Name.Equals("firma.json", StringComparison.OrdinalIgnoreCase));
            _client.Disconnect();
            return ret;
        }
        /// <summary>
        /// Collects only second-level directories under path, not first-level ones, and skips any
        /// whose full path contains "Sprzedaz", "Archiwum" or "Zakup" anywhere (case-sensitive).
        /// Substring(1) drops the leading character, so "/A/B" is returned as "A/B".
        /// </summary>
        public List<string> GetDirectoriesUpToSecondLevel(string path)
        {
            if (_client == null)
                throw new Exception("Dane nie zostały wprowadzone.");

            if (!_client.IsConnected)
                _client.Connect();

            List<string> directories = new List<string>();

            // Pierwszy poziom
            var firstLevelDirs = _client.GetListing(path)
                .Where(i => i.Type == FtpObjectType.Directory)
                .ToList();

            foreach (var dir in firstLevelDirs)
            {
                // Drugi poziom
                var secondLevelDirs = _client.GetListing(dir.FullName)
                    .Where(i => i.Type == FtpObjectType.Directory);

                foreach (var subDir in secondLevelDirs)
                {
                    if (subDir.FullName.Contains("Sprzedaz") || subDir.FullName.Contains("Archiwum") || subDir.FullName.Contains("Zakup"))
                        continue;

                    directories.Add(subDir.FullName.Substring(1));
                }
            }
            _client.Disconnect();
            return directories;
        }
        /// <summary>
        /// Returns the base names of files ending in lowercase ".xml", so "X1.XML" is skipped, in a
        /// set that ignores case. For example, "/dir/X1.xml" yields "X1". The connection is left
        /// open.
        /// </summary>
        public HashSet<string> GetXmlFileNames(string path)
        {
            if (_client == null)
                throw new Exception("Dane nie zostały wprowadzone.");

            if (!_client.IsConnected)
                _client.Connect();

            return _client.GetListing(path)
                   .Where(i => i.Type == FtpObjectType.File && i.FullName.EndsWith(".xml"))
                   .Select(i => Path.GetFileNameWithoutExtension(i.FullName))
                   .ToHashSet(StringComparer.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Writes content as UTF-8 bytes, overwriting any existing file and creating missing remote
        /// folders; null content throws from Encoding.GetBytes.
        /// </summary>
        public void UploadFile(string remotePath, string content)
        {
            if (_client == null)
                throw new Exception("Dane nie zostały wprowadzone.\nProszę przejść do ustawień integracji w celu skonfigurowania klienta FTP");

            if (!_client.IsConnected)
                _client.Connect();

            using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(content)))
            {
                _client.UploadStream(memoryStream, remotePath, FtpRemoteExists.Overwrite, true);
            }
        }

        /// <summary>
        /// Connects once and disconnects, so a bad host or bad credentials show up as the exception
        /// thrown by Connect.
        /// </summary>
        internal void TestConnection()
        {
            if (_client == null)
            {
                throw new Exception("Dane nie zostały wprowadzone. Proszę przejść do ustawień integracji w celu skonfigurowania klienta FTP");
            }
            _client.Connect();
            _client.Disconnect();
        }
    }
}
