/*
 * Wraps an X509Certificate2 for display and derives its validity status from the current local
 * time. StatusText checks expiry first, then whether the certificate expires within 30 days.
 * Otherwise it reports the certificate as valid.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace IntegratorKSeF.DataModels.KSeF2._0.Certificates
{
    public class CertificateInfoViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            
        public CertificateInfoViewModel(X509Certificate2 cert)
        {
            Certificate = cert;
        }

        public X509Certificate2 Certificate { get; }

        public String Subject
            => Certificate?.GetNameInfo(X509NameType.SimpleName, false);

        public string Issuer
            => Certificate?.Issuer;

        public DateTime ValidFrom
            => Certificate.NotBefore;

        public DateTime ValidTo
            => Certificate.NotAfter;

        public string Thumbprint
            => Certificate.Thumbprint;

        /// <summary>
        /// Only the end date is compared, so NotBefore plays no part in this flag.
        /// </summary>
        public bool IsValid
            => DateTime.Now <= Certificate.NotAfter;

        /// <summary>
        /// TimeSpan.Days truncates. With 29.9 days left this gives 29, and after expiry it turns
        /// zero or negative.
        /// </summary>
        public int DaysToExpire
            => (Certificate.NotAfter - DateTime.Now).Days;

        /// <summary>
        /// Uses TotalDays rather than DaysToExpire. With 30.5 days left, DaysToExpire is 30 but
        /// this flag is false.
        /// </summary>
        public bool IsExpiringSoon
            => IsValid && (ValidTo - DateTime.Now).TotalDays <= 30;

        public string StatusText
        {
            get
            {
                if (!IsValid) return "Certyfikat jest nieważny";
                if (IsExpiringSoon) return $"Certyfikat wygasa za {DaysToExpire} dni";
                return "Certyfikat jest ważny";
            }
        }
    }
}
