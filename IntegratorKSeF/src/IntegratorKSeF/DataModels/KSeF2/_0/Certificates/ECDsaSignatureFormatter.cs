/*
 * Adapts an ECDsa key to the AsymmetricSignatureFormatter and AsymmetricSignatureDeformatter base
 * classes, so code written against those classes can sign and verify with EC keys. Both classes
 * work on a hash the caller has already computed, and they ignore the algorithm name passed to
 * SetHashAlgorithm.
 */
using Org.BouncyCastle.Crypto.Engines;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;


namespace IntegratorKSeF.DataModels.KSeF2._0.Certificates
{
    public class ECDsaSignatureFormatter : AsymmetricSignatureFormatter
    {
        private ECDsa ecdsaKey;
        public ECDsaSignatureFormatter(ECDsa key) => ecdsaKey = key;

        public override void SetKey(AsymmetricAlgorithm key)
        {
            // A key that is not ECDsa leaves the field null, so the next signing call throws
            // CryptographicException.
            ecdsaKey = key as ECDsa;
        }

        public override void SetHashAlgorithm(string strName) { /* Hash-alg już w SHA256 */ }

        public override byte[] CreateSignature(byte[] rgbHash)
        {
            if (ecdsaKey == null)
            {
                throw new CryptographicException("Brak klucza ECDSA");
            }

            // Signs the bytes exactly as given, without hashing them again.
            return ecdsaKey.SignHash(rgbHash);
        }
    }

    public class ECDsaSignatureDeformatter : AsymmetricSignatureDeformatter
    {
        private ECDsa ecdsaKey;
        
        public ECDsaSignatureDeformatter(ECDsa key) => ecdsaKey = key;

        public override void SetKey(AsymmetricAlgorithm key)
        {
            // As in the formatter, a non-ECDsa key results in a null field and a later
            // CryptographicException.
            ecdsaKey = key as ECDsa;
        }

        public override void SetHashAlgorithm(string strName) { /* Hash-alg już w SHA256 */ }

        public override bool VerifySignature(byte[] rgbHash, byte[] rgbSignature)
        {
            if (ecdsaKey == null){throw new CryptographicException("Brak klucza ECDSA");}
            
            // Returns false on a mismatched signature rather than throwing.
            return ecdsaKey.VerifyHash(rgbHash, rgbSignature);
        }
    }
}
