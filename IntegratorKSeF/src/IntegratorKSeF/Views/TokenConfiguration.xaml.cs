/*
 * Edits the KSeF token and NIP used for token authorization on the test, demo or production
 * server, reading and writing them through the XMLReader passed in. Init loads the fields for the
 * server stored in the settings file, LoadData reloads them for a given server, and SaveChanges
 * writes the fields back for a given server. For production, the NIP comes from the constructor's
 * NIP and its field is disabled. Test and demo allow editing and pasting sample data. TestToken
 * and PasteTestData take the selected server from the host window.
 */
using ImportJPK.DataModels;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.XMLDataModels;
using IntegratorKSeF.DataModels.KSeF;
using IntegratorKSeF.DataModels.KSeF2._0.Certificates;
using IntegratorKSeF.DataModels.XMLDataModels;
using System;
using System.Windows.Controls;
using System.Windows;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Org.BouncyCastle.Utilities.IO.Pem;
using static System.Collections.Specialized.BitVector32;

namespace IntegratorKSeF.Views
{
    /// <summary>
    /// Interaction logic for TokenConfiguration.xaml
    /// </summary>
    public partial class TokenConfiguration : UserControl, IAuthConfigModule
    {
        XMLReader Reader;
        string UserNIP;
        public TokenConfiguration(string userNIP, XMLReader reader)
        {
            Reader = reader;
            UserNIP = userNIP;
            InitializeComponent();
            Init();
        }

        public void Init()
        {
            // A server type that matches no case leaves KSeFSettings null and the fields
            // untouched. For production, the stored NIP is replaced in memory by the constructor's
            // NIP.
            SerwerKsefType type = Reader.GetSerwerKsefFromFile();
            KSeFApiSettings KSeFSettings = null;
            switch (type)
            {
                case SerwerKsefType.Test:
                    KSeFSettings = Reader.GetKSeFApiSettings(SerwerKsefType.Test);
                    DataTestButt.IsEnabled = true;
                    nip.IsEnabled = true;
                    break;
                case SerwerKsefType.Demo:
                    KSeFSettings = Reader.GetKSeFApiSettings(SerwerKsefType.Demo);
                    DataTestButt.IsEnabled = true;
                    nip.IsEnabled = true;
                    break;
                case SerwerKsefType.Produkcja:
                    KSeFSettings = Reader.GetKSeFApiSettings(SerwerKsefType.Produkcja);
                    KSeFSettings.Nip = UserNIP;
                    nip.IsEnabled = false;
                    DataTestButt.IsEnabled = false;
                    break;
            }
            if (KSeFSettings != null)
            {  
                tokenKSeF.Password = KSeFSettings.Token;
                nip.Text = KSeFSettings.Nip;
            }
        }

        public KSeFApiSettings SaveChanges(SerwerKsefType serverKsefType)
        {
            KSeFApiSettings KSeFSettings = new KSeFApiSettings()
            {
                Nip = nip.Text,
                Token = tokenKSeF.Password
            };
            // The settings are built from the current field values, so whatever the NIP field
            // shows is what gets stored. In production that is the constructor's NIP.
            Reader.Edit(KSeFSettings, serverKsefType, KSeFAuthorizationType.Token);
            return KSeFSettings;
        }
        public async void TestToken(object sender, RoutedEventArgs e)
        {
            // The host window must implement ICertificateAccessibility, otherwise the cast gives
            // null and this line throws outside the try block.
            var authorization = new KSeFAuthorizationv2(tokenKSeF.Password, nip.Text, (Window.GetWindow(this) as ICertificateAccessibility).GetSelectedServer());
            // Exceptions from TestConnection are caught and reported with the same message as a
            // false result, so the user cannot tell the two apart.
            try
            {
                bool connected = await authorization.TestConnection();

                if (connected) MessageBox.Show("Test Krajowego Systemu e-Faktur przebiegł poprawnie.");
                else MessageBox.Show("Połączenie nie powiodło się. Sprawdź dane ksef, wybrany serwer, połączenie z internetem");

            }
            catch (Exception)
            {
                MessageBox.Show("Połączenie nie powiodło się. Sprawdź dane ksef, wybrany serwer, połączenie z internetem");
            }
        }

        public void LoadData(SerwerKsefType serverType)
        {
            KSeFApiSettings KSeFSettings = new KSeFApiSettings();
            // Unlike Init, the server comes from the argument and the test-data button text is set
            // per server. A server type that matches no case keeps the empty settings object
            // created above and copies its values into the fields.
            switch (serverType)
            {
                case SerwerKsefType.Test:
                    KSeFSettings =  Reader.GetKSeFApiSettings(SerwerKsefType.Test);
                    DataTestButt.Content = "Token Testowy";
                    DataTestButt.IsEnabled = true;
                    nip.IsEnabled = true;
                    break;
                case SerwerKsefType.Demo:
                    KSeFSettings =  Reader.GetKSeFApiSettings(SerwerKsefType.Demo);
                    DataTestButt.Content = "Token Demo";
                    DataTestButt.IsEnabled = true;
                    nip.IsEnabled = true;
                    break;
                case SerwerKsefType.Produkcja:
                    KSeFSettings =  Reader.GetKSeFApiSettings(SerwerKsefType.Produkcja);
                    // Hyphens are removed from the user's NIP, so for example 123-456-78-90
                    // becomes 1234567890.
                    KSeFSettings.Nip = UserNIP.Replace("-", "");
                    DataTestButt.IsEnabled = false;
                    nip.IsEnabled = false;
                    break;
            }
            if (KSeFSettings != null)
            {
                tokenKSeF.Password = KSeFSettings.Token;
                nip.Text = KSeFSettings.Nip;
            }
            // Every call, whichever server is chosen, also drops the session token held statically
            // on MainWindow.
            ImportJPK.MainWindow.SessionToken = null;
            
        }

        public void PomocButtonClick(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://norvanor.pl/kontakt/");
        }
        
        public void PasteTestData(object sender, RoutedEventArgs e)
        {
            SerwerKsefType serwerType = (Window.GetWindow(this) as ImportJPK.Windows.DefaultValuesWindow).GetSelectedServer();
            // Only test and demo have sample data; for production the fields are left as they are.
            switch (serwerType)
            {
                case SerwerKsefType.Test:
                    tokenKSeF.Password = Constants.TokenKSeFTest;
                    nip.Text = Constants.NorvanorNip;
                    break;
                case SerwerKsefType.Demo:
                    tokenKSeF.Password = Constants.TokenKSeFDemo;
                    nip.Text = Constants.NorvanorNip;
                    break;
            }
        }

        public bool IsAbleToConnect()
        {
            // Returns false only when both the token and the NIP are empty. For example, a token
            // with an empty NIP still returns true.
            if (string.IsNullOrEmpty(tokenKSeF.Password) && string.IsNullOrEmpty(nip.Text)) return false;
            return true;
        }
    }
}
