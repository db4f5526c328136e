/*
 * Displays a web page in an embedded WebView2 control and lets the user start a separate program
 * from the working directory. On load, the browser environment is created with a data folder under
 * the common application data path. The control then navigates, and the first completed navigation
 * triggers a single reload, guarded by the loaded flag. The update button starts the program and
 * then copies company settings through XMLReader.
 */
using ImportJPK.DataModels.XMLDataModels;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Timers;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ImportJPK.Windows
{
    public partial class NewVersionAvailableWindow : Window
    {
        private DispatcherTimer dispatcherTimer;

        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Both navigation handlers share this flag, so the page is reloaded at most once; after
        /// the first completion it stays true.
        /// </summary>
        private bool loaded = false;

        public NewVersionAvailableWindow()
        {
            InitializeComponent();
            this.Loaded += NewVersionAvailableWindow_Loaded;
        }

        /// <summary>
        /// This handler is async void, so an exception from creating the folder or setting up
        /// WebView2 is raised on the dispatcher rather than returned to a caller.
        /// </summary>
        private async void NewVersionAvailableWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Set user data folder to ProgramData
            string userDataFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Norvanor", "WebView2UserData");

            // Ensure the folder exists
            Directory.CreateDirectory(userDataFolder);

            // Create the CoreWebView2Environment with the custom user data folder
            var env = await CoreWebView2Environment.CreateAsync(null, userDataFolder);

            // Initialize WebView2 with the custom environment
            await webView.EnsureCoreWebView2Async(env);

            // Add navigation completed event
            webView.NavigationCompleted += (s, navArgs) =>
            {

                // The handler is attached before Source is set, so it sees the first navigation.
                // That completion sets loaded and reloads; the reload's own completion finds
                // loaded true and does nothing more.
                if (loaded == false)
                {
                    loaded = true;
                    webView.Reload();
                }
            };
            // Navigate to URL
            webView.Source = new Uri("https://updates.example/downloads/IntegratorKSeF/ZMIANY/");
        }

        /// <summary>
        /// Reloads only while loaded is false and then marks it true, which gives the same
        /// one-reload rule through the shared flag.
        /// </summary>
        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
             
                if (loaded == false)
                {
                    webView.Reload();
                }

            loaded = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MenuItem1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception x)
            {

            }
        }
        private void MenuItem2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception x)
            {

            }
        }
        private void MenuItem3_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception x)
            {

            }
        }
        /// <summary>
        /// Rethrows any failure, so UpdateBtn_Click reports it in its error message.
        /// </summary>
        private void CopySettingsData()
        {
            try
            {
                XMLReader.CreateCopiesOfCompanySettings();
            }
            catch (Exception x)
            {
                throw;
            }
        }

        private void UpdateBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The program is looked up in the process's current working directory, which can
                // differ from the folder of this executable.
                var directoryPath = Directory.GetCurrentDirectory();

                // Topmost is cleared first so that the started program and any error dialog can
                // come in front of this window.
                this.Topmost = false;
                if (File.Exists(directoryPath + "/" + "GalbeLor.exe"))
                {

                    Process.Start(directoryPath + "/" + "GalbeLor.exe");
                    // Settings are copied only after the program starts. If the copy fails, the
                    // started program keeps running and the error message is still shown.
                    CopySettingsData();
                }

            }
            catch (Exception x)
            {
                MessageWindow.Show("Wystąpił błąd podczas otwierania aplikacji GalbeLor.exe, " + x.Message);
            }

        }
    }

}
