/*
 * Transport form of the symmetric key material: the RSA-OAEP-SHA256-encrypted AES key and the IV,
 * both as Base64 strings.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace IntegratorKSeF.DataModels.KSeF2._0.Cryptography
{
    public class EncryptionInfo
    {
		public string EncryptedSymmetricKey { get; set; }
        public string InitializationVector  { get; set; }
    }
}
