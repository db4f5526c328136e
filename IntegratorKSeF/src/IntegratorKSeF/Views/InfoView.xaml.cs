/*
 * Hosts a WebView2 control that shows a remote information page. The constructor starts
 * BrowserLoaded, which creates a WebView2 environment with a shared user-data folder, attaches a
 * navigation handler and then sets the page address. Any failure is shown in a message window.
 */
using ImportJPK.Windows;
using Microsoft.Web.WebView2.Core;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace IntegratorKSeF.Views
{
    /// <summary>
    /// Interaction logic for InfoView.xaml
    /// </summary>
    public partial class InfoView : UserControl
    {
        public InfoView()
        {
            InitializeComponent();
            BrowserLoaded();
        }
        bool loaded = false;
        private async Task BrowserLoaded()
        {
            try
            {
                string userDataFolder = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Norvanor", "WebView2UserData"
);
                // CreateDirectory does nothing if the folder already exists. The folder sits under
                // the common application data directory, so it is shared by all users of the
                // machine.
                Directory.CreateDirectory(userDataFolder);
                var env = await CoreWebView2Environment.CreateAsync(null, userDataFolder);
                await webView.EnsureCoreWebView2Async(env);
                webView.NavigationCompleted += (s, navArgs) =>
                {
                    // The loaded flag limits this to one reload after the first completed
                    // navigation. Without it, each reload would fire NavigationCompleted again and
                    // reload without end.
                    if (!loaded)
                    {
                        loaded = true;
                        webView.Reload();
                    }
                };
                webView.Source = new Uri("https://norvanor.pl/downloads/IntegratorKSeF/INFO/");

            }
            catch (Exception ex)
            {
                MessageWindow.Show("Błąd ładowania panelu informacji: " + ex.Message);
            }

        }

    }
}
