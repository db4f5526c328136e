/*
 * Downloads an update archive, stops running copies of the configured program, and unpacks the
 * archive over the current directory, showing progress in one window. The program name and archive
 * address come from GalbeLor.xml, read in the constructor. The update click starts an asynchronous
 * download; the completed handler then kills matching processes and calls UnpackZip. The progress
 * bar is shared across the phases: download fills 0–75, the kill step sets 85, and unpacking adds
 * up to 15 more. The cancelled flag, set by the cancel button, is checked inside the kill and
 * unpack loops.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace DraneRo
{
    /// <summary>
    /// Logika interakcji dla klasy MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private XDocument Doc;
        /// <summary>
        /// Declared but not read by any method here; titles and messages use appName.
        /// </summary>
        string programName = "Integrator VDesk";
        string appName;
        string filePath;
        /// <summary>
        /// Assigned again in the constructor from appName, which a readonly field allows.
        /// </summary>
        readonly string zipPath = "./IntegratorVDesk.zip";
        readonly string extractPath = "./";
        /// <summary>
        /// Reset by each update click and set by the cancel button; the kill and unpack loops
        /// return early once it is true.
        /// </summary>
        bool cancelled = false;
        /// <summary>
        /// Set only after a complete unpack, so the cancel button then just closes the window.
        /// </summary>
        bool isFinished = false;
        WebClient webClient;
        
        static String privilegeError = "UWAGA: Brak dostępu administracyjnego do katalogu z zainstalowanym programem. Aby wykonać uaktualnienie, uruchom program z uprawnieniami administracyjnymi. (Uruchom jako administrator)";
        static String successMessage = "Gratulacje. Aktualizacja przebiegła poprawnie.";

        public MainWindow()
        {
            InitializeComponent();
            // The XML is resolved against the current directory; if the appName or filePath
            // element is missing, Element returns null and reading .Value throws, so the window is
            // not created.
            Doc = XDocument.Load("./GalbeLor.xml");
            webClient = new WebClient();
            // Both handlers run on the UI thread that started the download, so they can update the
            // controls directly.
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(WebClient_DownloadFileCompleted);
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(WebClient_DownloadProgressChanged);
            appName = Doc.Root.Element("appName").Value;
            filePath = Doc.Root.Element("filePath").Value;

            // Example: appName "Foo" gives "./Foo.zip", which is both the download target and the
            // archive UnpackZip opens.
            zipPath = "./" + appName + ".zip";

            Topmost = true;

            TitleUpdate.Text = "Aktualizacja programu " + appName + " do najnowszej wersji";
        }

        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
         
            try
            {
            


                cancelled = false;
                CancelButton.IsEnabled = true;
                // Returns at once, and network failures arrive later through e.Error in the
                // completed handler; an invalid filePath throws here instead and is caught below.
                webClient.DownloadFileAsync(new Uri(filePath), zipPath);
            

            
            // Disabled because a WebClient cannot run a second operation while one is in progress.
            UpdateButton.IsEnabled = false;
            UpdateButton.Background= new SolidColorBrush(Colors.DarkGray);
            }
            catch (Exception a)
            {
                MessageBox.Show("Wystąpił nieoczekiwany błąd: " + a.Message);
            }

        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {

            try
            {
                double bytesReceived = e.BytesReceived;
                double totalBytes = e.TotalBytesToReceive;
                // Example: 500000 of 2000000 bytes gives 25, scaled below to 18.75 so download
                // fills only the first 75% of the bar.
                int percentage = (int)((bytesReceived / totalBytes) * 100);
                ProgressDescription.Text = string.Format("Pobieranie pliku {0}KB z {1}KB",bytesReceived/1000,totalBytes/1000);
                ProgressText.Text = (percentage*0.75).ToString();

            


                ProgressBar.Value = percentage * 0.75;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Wystąpił błąd podczas pobierania plików: " + ex.Message);
            }

        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // CancelAsync from the cancel button ends here with Cancelled set, and no unpacking
            // happens.
            if (e.Cancelled)
            {
                MessageBox.Show("Pobieranie zostało anulowane.");
                return;
            }

            if (e.Error != null)
            {
                MessageBox.Show("Błąd pobierania: " + e.Error.Message);
            }
            else
            {
                try
                {
                    ProgressDescription.Text = "Zamykanie aplikacji LandaTro";
                    // Runs on the UI thread and blocks it for the five-second wait inside.
                    CloseOriginalApp();


                // Fixed value that UnpackZip reads as its starting point.
                ProgressBar.Value = 85;
                ProgressText.Text = "85%";

                ProgressDescription.Text = "Rozpakowywanie";


                    UnpackZip();

                }
                catch (Exception a)
                {
                    MessageBox.Show("Wystąpił błąd podczas rozpakowywania plików: " + a.Message);
                }
             }
            
          
        }
        /// <summary>
        /// While the bar is still at 0 or after a finished update the window is closed; the rest of
        /// the method still runs and requests cancellation.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {

            if (ProgressBar.Value == 0 || isFinished)
                Close();
            
            cancelled = true;
            webClient.CancelAsync();

            CancelButton.IsEnabled = false;

            // Re-enabled so the user can restart; the next click resets cancelled to false.
            UpdateButton.IsEnabled = true;
            UpdateButton.Background = new SolidColorBrush(Colors.DarkGray);
        }

        private void CloseOriginalApp()
        {
            try
            {
                Process[] processes = Process.GetProcesses();

                foreach (Process process in processes)
                {
                    if (cancelled)
                        return;
                    // ProcessName carries no ".exe" extension, so it is compared directly with
                    // appName; each match is killed.
                    if (process.ProcessName == appName)
                        process.Kill();

                }

                // Gives killed processes time to exit and release their files before extraction
                // overwrites them.
                Thread.Sleep(5000);
            }
            catch (Exception a)
            {
                throw new Exception("Błąd poczas zamykania aplikacji Norvanor, błąd: " + a.Message);
            }
        }



        private void UnpackZip()
        {
            try
            {
                // Captured once, normally 85, so each unpack step adds to that base instead of
                // compounding.
                int percentage = (int)ProgressBar.Value;

                using (ZipArchive archive = ZipFile.OpenRead(zipPath))
                {

                    long totalLength = 0;
                    long currentLength;

                    // First pass only sums uncompressed sizes to give the total for the progress
                    // text.
                    foreach (var entry in archive.Entries)
                    {
                        totalLength += entry.Length;
                    }

                    currentLength = 0;


                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {

                        // Returning here leaves any files already extracted in place and keeps the
                        // archive on disk.
                        if (cancelled)
                            return;


                        // Directory entries have an empty Name and are skipped; their folders are
                        // created when a file inside them is extracted.
                        if (entry.Name != "")
                        {
                            // Removes every "Program/" occurrence, e.g. "Program/lib/a.dll"
                            // becomes "lib/a.dll".
                            string correctEntryPath=entry.FullName.Replace("Program/", "");

                            // Entries resolving outside the extraction folder, e.g. "../x.dll",
                            // are skipped but still counted in progress.
                            if (IsInsideExtractPath(correctEntryPath))
                            {
                                string dir = Path.GetDirectoryName("./" + correctEntryPath);

                                if (Directory.Exists("./" + dir))
                                {
                                    // The entry named GalbeLor.exe is never extracted; all other
                                    // files overwrite existing ones.
                                    if(correctEntryPath!= "GalbeLor.exe")
                                    entry.ExtractToFile("./" + correctEntryPath,true);
                                }
                                else
                                {
                                    Directory.CreateDirectory(dir);
                                    if (correctEntryPath != "GalbeLor.exe")
                                        entry.ExtractToFile("./" + correctEntryPath,true);
                                }
                            }
                        }
                        currentLength += entry.Length;

                        ProgressDescription.Text = $"Rozpakowywanie nowej wersji {currentLength}B z {totalLength}B";
                        // Only the percentage is truncated before scaling: halfway through,
                        // (int)50 * 0.15 = 7.5, so 85 becomes 92.5.
                        ProgressText.Text = string.Format("{0}%", percentage + (int)((double)currentLength / totalLength * 100) * 0.15);

                        ProgressBar.Value = percentage + (int)((double)currentLength / totalLength * 100) * 0.15;

                    }
                }
                ProgressBar.Value = 100;
                RunProgramButton.Visibility = Visibility.Visible;

                ProgressText.Text = "100%";

                ProgressDescription.Text = "Poprawnie udało się zainstalować aktualizację";

                // The archive is removed only after every entry was processed.
                if (File.Exists(zipPath))
                    File.Delete(zipPath);



                ProgressDescription.Foreground = new SolidColorBrush(Colors.Green);
                ProgressDescription.Text = successMessage;

                // Switches the cancel button to closing the window on its next click.
                isFinished = true;
                CancelButton.Content = "Zamknij";
            }
            catch (Exception)
            {
                // Rethrown so the completed handler shows the error message.
                throw;
            }
        }


        private bool IsInsideExtractPath(string entryPath)
        {
            string basePath = Path.GetFullPath(extractPath);
            // The trailing separator keeps a sibling such as "app2" from matching a base of "app".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            // GetFullPath resolves "." and ".." segments, so the prefix test sees the real
            // destination; case is ignored in the comparison.
            string fullPath = Path.GetFullPath(extractPath + entryPath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        public bool HasWritePermissionToFolder()
        {
            try
            {
                var directorySecurity = Directory.GetAccessControl(AppDomain.CurrentDomain.BaseDirectory);
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                // Includes inherited rules and translates identities to account names so IsInRole
                // can test them.
                var rules = directorySecurity.GetAccessRules(true, true, typeof(NTAccount));

                foreach (AuthorizationRule rule in rules)
                {
                    var fsAccessRule = rule as FileSystemAccessRule;
                    if (fsAccessRule != null)
                    {
                        // Check if the rule is applicable to the current user
                        if (principal.IsInRole(fsAccessRule.IdentityReference.Value))
                        {
                            // Check if the access control is for Allow and Write
                            if (fsAccessRule.AccessControlType == AccessControlType.Allow &&
                                (fsAccessRule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write)
                            {
                                return true; // User has write permission
                            }
                        }
                    }
                }

                return false; // User does not have write permission
            }
            catch (Exception ex)
            {
                Console.WriteLine("Błąd przy sprawdzaniu uprawnień: " + ex.Message);
                return false; // Default to false in case of any error
            }
        }

        private void RunProgramButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starts appName.exe from the current directory; the window closes only if the
                // start succeeds.
                Process.Start(Directory.GetCurrentDirectory() + "/" + appName + ".exe");
                Close();
            }
            catch (Exception a)
            {
                MessageBox.Show("Nie można uruchomić programu " + appName + " błąd: " + a.Message);
            }
        }
    }
}
