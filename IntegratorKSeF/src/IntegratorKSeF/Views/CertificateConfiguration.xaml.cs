/*
 * Lets the user pick a certificate file, a key file and a key password for the KSeF server chosen
 * in the hosting window, check them, and keep them per server through an XMLReader. Init or
 * LoadData fills the pickers from stored settings and then sets IsSaved. The IsSaved setter tells
 * the window, swaps the saved and unsaved panels and, when saved, rebuilds the certificate
 * details. A successful KSeF check marks the configuration saved, copies both files into a
 * Certificate folder and writes settings through SaveChanges, while deletion removes the copies
 * and stores empty fields. The control is its own data context, so IsBusy, IsSaved and
 * CertificateInfo reach the view through PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using IntegratorKSeF.Views.Options.KSeFConfiguration;
using CertAuthorization = IntegratorKSeF.DataModels.KSeF.CertAuthorization;
using CertificateSettings = IntegratorKSeF.DataModels.XMLDataModels.CertificateSettings;
using CertificateInfoViewModel = IntegratorKSeF.DataModels.KSeF2._0.Certificates.CertificateInfoViewModel;
using ICertificateAccessibility = IntegratorKSeF.DataModels.KSeF2._0.Certificates.ICertificateAccessibility;
using XMLReader = ImportJPK.DataModels.XMLDataModels.XMLReader;
using SerwerKsefType = ImportJPK.DataModels.SerwerKsefType;
using KSeFAuthorizationType = ImportJPK.DataModels.KSeFAuthorizationType;
using KSeFApiSettings = ImportJPK.DataModels.KSeF.KSeFApiSettings;
using Constants = ImportJPK.DataModels.Constants;
using MessageWindow = ImportJPK.Windows.MessageWindow;

namespace IntegratorKSeF.Views
{
    public partial class CertificateConfiguration : UserControl, IAuthConfigModule, INotifyPropertyChanged
    {
        /// <summary>
        /// Reads and writes the per-server settings; Init, LoadData, SaveChanges and the failure
        /// path of OnSavedView all depend on it being set.
        /// </summary>
        private readonly XMLReader Reader;
        /// <summary>
        /// Passed to every CertAuthorization except the KSeF check when local processing is on, and
        /// written into production settings on load.
        /// </summary>
        private readonly string UserNIP;
        private bool isSaved;
        private bool isBusy;
        /// <summary>
        /// Set only from a certificate returned by CertAuthorization, either when the saved panel
        /// is shown or after a successful KSeF check.
        /// </summary>
        private CertificateInfoViewModel certificateInfo;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills the name when a caller omits it; the setters below pass their
        /// names explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public bool IsSaved
        {
            get => isSaved;
            set
            {
                isSaved = value;
                OnPropertyChanged("IsSaved");
                (Window.GetWindow(this) as ICertificateAccessibility)?.HandleAccessibility(value);
                // The panels are swapped after the window has been told. OnSavedView reads the
                // pickers and password, so they must already hold the stored values before IsSaved
                // becomes true.
                if (IsSaved)
                    OnSavedView();
                else
                    OnUnSavedView();
            }
        }

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public CertificateInfoViewModel CertificateInfo
        {
            get => certificateInfo;
            set
            {
                certificateInfo = value;
                OnPropertyChanged("CertificateInfo");
            }
        }

        /// <summary>
        /// Leaves Reader and UserNIP null, so Init, LoadData and SaveChanges work only on instances
        /// built with the other constructor.
        /// </summary>
        public CertificateConfiguration()
        {
            InitializeComponent();
            // XAML bindings resolve against this control's own properties.
            DataContext = this;
        }

        public CertificateConfiguration(string userNIP, XMLReader reader)
        {
            Reader = reader;
            UserNIP = userNIP;
            InitializeComponent();
            DataContext = this;
        }

        private SerwerKsefType GetSelectedServer()
        {
            // The hosting window must implement ICertificateAccessibility. With any other window,
            // or none, the "as" cast yields null and this call throws.
            return (Window.GetWindow(this) as ICertificateAccessibility).GetSelectedServer();
        }

        private void OnSavedView()
        {
            SavedView.Visibility = Visibility.Visible;
            UnSavedView.Visibility = Visibility.Collapsed;
            try
            {
                // Rebuilds the authorization from the current inputs; a bad path or wrong password
                // surfaces as an exception in the catch below.
                CertAuthorization authorization = new CertAuthorization(UserNIP, certPicker.TxtFile.Text, keyPicker.TxtFile.Text, keyPassword.Password, GetSelectedServer());
                CertificateInfo = new CertificateInfoViewModel(authorization.GetCertificate());
            }
            catch (Exception ex)
            {
                MessageWindow.Show("Błąd", "Podczas weryfikacji certyfikatu wystąpił błąd: " + ex.Message);
                // Writes, for the selected server, a settings object whose only set value is
                // IsSaved false.
                CertificateSettings settings = new CertificateSettings { IsSaved = false };
                Reader.Edit(settings, GetSelectedServer());
            }
        }

        private void OnUnSavedView()
        {
            SavedView.Visibility = Visibility.Collapsed;
            UnSavedView.Visibility = Visibility.Visible;
        }

        public void Init()
        {
            // The server comes from the reader's file here, while other methods take it from the
            // hosting window.
            SerwerKsefType serverType = Reader.GetSerwerKsefFromFile();
            LoadData(serverType);
        }

        public void LoadData(SerwerKsefType serverType)
        {
            CertificateSettings settings = new CertificateSettings();
            // A server type matched by no case keeps the empty settings created above, so the
            // pickers get its default values.
            switch (serverType)
            {
                case SerwerKsefType.Test:
                    settings = Reader.GetCertificateSettings(SerwerKsefType.Test);
                    break;
                case SerwerKsefType.Demo:
                    settings = Reader.GetCertificateSettings(SerwerKsefType.Demo);
                    break;
                case SerwerKsefType.Produkcja:
                    settings = Reader.GetCertificateSettings(SerwerKsefType.Produkcja);
                    // Only for production is the stored NIP replaced with this control's UserNIP.
                    settings.Nip = UserNIP;
                    break;
            }

            if (settings != null)
            {
                // Filling the pickers and password before IsSaved is what lets OnSavedView verify
                // the stored certificate.
                certPicker.SelectedFile = settings.CertPath;
                keyPicker.SelectedFile = settings.KeyPath;
                keyPassword.Password = settings.Password;
                IsSaved = settings.IsSaved;
            }
            else
            {
                IsSaved = false;
            }

            // Every load clears the shared static session token on the main window.
            ImportJPK.MainWindow.SessionToken = null;
        }

        public KSeFApiSettings SaveChanges(SerwerKsefType serverKsefType)
        {
            // NIP and token come from the stored API settings, while the certificate fields come
            // from the controls.
            KSeFApiSettings currentSettings = Reader.GetKSeFApiSettings(serverKsefType);
            CertificateSettings certificateSettings = new CertificateSettings
            {
                CertPath = certPicker.TxtFile.Text,
                KeyPath = keyPicker.TxtFile.Text,
                Password = keyPassword.Password,
                IsSaved = IsSaved,
                Nip = currentSettings.Nip
            };
            KSeFApiSettings apiSettings = new KSeFApiSettings
            {
                Nip = currentSettings.Nip,
                Token = currentSettings.Token
            };
            // Marks the server as using certificate authorization; the returned settings carry
            // only the NIP and token.
            Reader.Edit(apiSettings, serverKsefType, KSeFAuthorizationType.Certificate);
            Reader.Edit(certificateSettings, serverKsefType);
            return apiSettings;
        }

        private void VerifyCertButt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CertAuthorization authorization = new CertAuthorization(UserNIP, certPicker.TxtFile.Text, keyPicker.TxtFile.Text, keyPassword.Password, GetSelectedServer());
                // Any exception here is reported and ends the handler; on success only the
                // confirmation is shown, and nothing is stored.
                authorization.IsCertValid();
            }
            catch (Exception ex)
            {
                MessageWindow.Show("Błąd", "Podczas weryfikacji certyfikatu wystąpił błąd: " + ex.Message);
                return;
            }
            MessageWindow.Show("Sukces", "Weryfikacja certyfikatu przebiegła poprawnie. Twój certyfikat jest poprawny");
        }

        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://norvanor.pl/kontakt/");
        }

        private void VerifyCert2Butt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Set before any work; the finally block resets it on success and on failure,
                // including the early return.
                IsBusy = true;
                // When local data processing is on, Constants.NorvanorNip replaces the user's NIP
                // for this check only.
                string nip = Constants.ProcessLocaldata ? Constants.NorvanorNip : UserNIP;
                CertAuthorization authorization = new CertAuthorization(nip, certPicker.TxtFile.Text, keyPicker.TxtFile.Text, keyPassword.Password, GetSelectedServer());
                authorization.IsCertValid();
                // The certificate details are refreshed only after IsCertValid returned without
                // throwing.
                CertificateInfo = new CertificateInfoViewModel(authorization.GetCertificate());
            }
            catch (Exception ex)
            {
                MessageWindow.Show("Błąd", "Podczas weryfikacji certyfikatu z KSeF wystąpił błąd: " + ex.Message);
                return;
            }
            finally
            {
                IsBusy = false;
            }
            MessageWindow.Show("Sukces", "Weryfikacja certyfikatu z KSeF przebiegła poprawnie. Twój certyfikat jest poprawny");
            // Setting IsSaved runs OnSavedView, which reads the original paths before
            // HandleCertificateCopy replaces them with the copies.
            IsSaved = true;
            HandleCertificateCopy();
        }

        private void DeleteCert_Click(object sender, RoutedEventArgs e)
        {
            // Shows the unsaved panel first; HandleCertificateCopy then takes its delete branch
            // because IsSaved is now false.
            IsSaved = false;
            HandleCertificateCopy();
        }

        private void HandleCertificateCopy()
        {
            // One folder under the reader's FolderPath serves every server.
            string certificateFolder = Path.Combine(XMLReader.FolderPath, "Certificate");
            if (IsSaved)
            {
                try
                {
                    if (!Directory.Exists(certificateFolder))
                    {
                        Directory.CreateDirectory(certificateFolder);
                    }
                    // For example, a picker holding D:\certs\my.crt gives
                    // FolderPath\Certificate\my.crt.
                    string certDestination = Path.Combine(certificateFolder, Path.GetFileName(certPicker.TxtFile.Text));
                    string keyDestination = Path.Combine(certificateFolder, Path.GetFileName(keyPicker.TxtFile.Text));
                    // Both files keep their source file names and overwrite any earlier copy of
                    // the same name. A picker that already points at its copy is not copied.
                    if (certPicker.TxtFile.Text != certDestination)
                        File.Copy(certPicker.TxtFile.Text, certDestination, true);
                    if (keyPicker.TxtFile.Text != keyDestination)
                        File.Copy(keyPicker.TxtFile.Text, keyDestination, true);
                    // The pickers now point at the copies, so SaveChanges stores the copy paths
                    // and a later save finds them equal to the destinations.
                    certPicker.TxtFile.Text = certDestination;
                    keyPicker.TxtFile.Text = keyDestination;
                    SaveChanges(GetSelectedServer());
                }
                catch (Exception ex)
                {
                    MessageWindow.Show("Błąd", "Nie udało się skopiować plików certyfikatu: " + ex.Message);
                }
            }
            else
            {
                try
                {
                    if (Directory.Exists(certificateFolder))
                    {
                        // Only the two files of this server are removed; other servers' copies stay.
                        foreach (string file in Directory.GetFiles(certificateFolder))
                        {
                            // A file is deleted only when its full path equals a picker's text,
                            // which holds for paths set by the copy branch.
                            if (file == certPicker.TxtFile.Text || file == keyPicker.TxtFile.Text)
                                File.Delete(file);
                        }
                        // Clearing the fields and saving happen only when the folder exists.
                        certPicker.SelectedFile = "";
                        keyPicker.SelectedFile = "";
                        keyPassword.Password = "";
                        SaveChanges(GetSelectedServer());
                    }
                }
                catch (Exception ex)
                {
                    MessageWindow.Show("Błąd", "Nie udało się usunąć plików certyfikatu: " + ex.Message);
                }
            }
        }

        public bool IsAbleToConnect()
        {
            // With all three inputs empty and IsSaved false the result is false; any single filled
            // input, or IsSaved true, gives true.
            bool allEmpty = string.IsNullOrEmpty(certPicker.SelectedFile)
                && string.IsNullOrEmpty(keyPicker.SelectedFile)
                && string.IsNullOrEmpty(keyPassword.Password);
            return !allEmpty || IsSaved;
        }
    }
}
