/*
 * Pairs the raw AES key and IV with their transport form. MyCryptoService.GetEncryptionData fills
 * it with a 32-byte key, a 16-byte IV, and a matching EncryptionInfo.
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
    public class EncryptionData
    {
        public byte[] CipherKey { get; set; }
        public byte[] CipherIv  { get; set; }
        public EncryptionInfo EncryptionInfo { get; set; }
    }
}
