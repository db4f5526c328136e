using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace IntegratorKSeF.DataModels.KSeF2._0.Cryptography
{
    internal class MyCryptoService
    {
        /// <summary>
        /// Wygenerować encryption data (AES klucz + IV + encrypted key)
        /// </summary>
        public EncryptionData GetEncryptionData(string cert)
        {
            // Losowy 256-bit klucz AES
            byte[] cipherKey = GenerateRandom256BitsKey();
                        
            // Losowy IV 16 bajtów
            byte[] cipherIv = GenerateRandom16BytesIv();
            
            // Zaszyfruj klucz AES certem RSA OAEP SHA256 (Base64)
            byte[] encryptedKeyBytes = EncryptWithCertificate(
                cert, // base64 certyfikat publiczny
                cipherKey,
                RSAEncryptionPadding.OaepSHA256
            );
            
            // Only the RSA-encrypted key and the plain IV go into the Base64 form. The raw key
            // stays in EncryptionData for later AES work.
            var encryptionInfo = new EncryptionInfo
            {
                EncryptedSymmetricKey = Convert.ToBase64String(encryptedKeyBytes),
                InitializationVector = Convert.ToBase64String(cipherIv)
            };
            
            return new EncryptionData
            {
                CipherKey = cipherKey,
                CipherIv = cipherIv,
                EncryptionInfo = encryptionInfo
            };
        }
        
        /// <summary>
        /// Zaszyfrować dane RSA OAEP SHA256 certem z Base64 string
        /// </summary>
        public static byte[] EncryptWithCertificate(string base64Cert, byte[] data, RSAEncryptionPadding padding)
        {
            // Konwertuj base64 cert na bajty DER
            byte[] certBytes = Convert.FromBase64String(base64Cert);

            Org.BouncyCastle.X509.X509CertificateParser certParser = new Org.BouncyCastle.X509.X509CertificateParser();
            Org.BouncyCastle.X509.X509Certificate bcCert = certParser.ReadCertificate(certBytes);

            Org.BouncyCastle.Crypto.AsymmetricKeyParameter publicKey = bcCert.GetPublicKey();

            Org.BouncyCastle.Crypto.IAsymmetricBlockCipher cipher;

            // Only OAEP with SHA-256 is accepted. Any other padding throws before the certificate
            // key is used.
            if (padding == RSAEncryptionPadding.OaepSHA256)
            {
                // With one digest given, BouncyCastle uses SHA-256 for both the OAEP hash and
                // MGF1. .NET's OaepSHA256 does the same.
                cipher = new OaepEncoding(new RsaEngine(), new Org.BouncyCastle.Crypto.Digests.Sha256Digest());
            }
            else
            {
                throw new NotSupportedException("Nieobsługiwany padding: " + padding.ToString());
            }

            cipher.Init(true, publicKey);

            // This is a single RSA block, so data must fit the modulus minus OAEP overhead. A
            // 2048-bit key allows 256 − 2·32 − 2 = 190 bytes, which leaves room for the 32-byte
            // AES key.
            return cipher.ProcessBlock(data, 0, data.Length);
        }


        /// <summary>
        /// Odszyfrować plik AES CBC/PKCS7 (jak .NET Core CryptoStreamMode.Read)
        /// </summary>
        public void DecryptAesFile(string inputPath, string outputPath, byte[] encKey, byte[] iv)
        {
            // The whole ciphertext is read into memory before decrypting.
            byte[] encryptedBytes = File.ReadAllBytes(inputPath);
            
            using (var aes = Aes.Create())
            {
                aes.Key = encKey;
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                // CBC and PKCS7 must match the encrypting side. A wrong key or IV usually surfaces
                // as a padding error during CopyTo.
                aes.Padding = PaddingMode.PKCS7;
                
                // Utworzyć decryptor
                using (var decryptor = aes.CreateDecryptor())
                {
                    // Buforowy stream encrypted bytes
                    using (var inputStream = new MemoryStream(encryptedBytes))
                    
                    // CryptoStream Read mode
                    using (var cryptoStream = new CryptoStream(inputStream, decryptor, CryptoStreamMode.Read))
                    
                    // Output FileStream
                    using (var outputStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
                    {
                        // The output file is already created or truncated at this point, so a
                        // failure here leaves it empty or partial.
                        cryptoStream.CopyTo(outputStream);
                        cryptoStream.Close();
                        // Dispose: decryptor, memory, CryptoStream, FileStream (using block)
                    }
                }
            }
        }
        
        /// <summary>
        /// Zaszyfrować RSA OAEP SHA256 (Base64 encoded)
        /// </summary>
        public static byte[] EncryptWithCertificate(string certificate, byte[] content)
        {
            // Dekoduj certyfikat Base64 do DER bajtów
            byte[] certBytes = Convert.FromBase64String(certificate);

            // Parsuj certyfikat X.509 DER za pomocą BouncyCastle
            Org.BouncyCastle.X509.X509CertificateParser certParser = new Org.BouncyCastle.X509.X509CertificateParser();
            // Same steps as the three-argument overload, but always OAEP SHA-256, with no padding
            // argument.
            Org.BouncyCastle.X509.X509Certificate bcCert = certParser.ReadCertificate(certBytes);

            // Pobierz publiczny klucz RSA do wstawki szyfrowania
            Org.BouncyCastle.Crypto.AsymmetricKeyParameter publicKey = bcCert.GetPublicKey();
            
            // Utwórz cipher RSA OAEP z SHA-256 do szyfrowania wiadomości
            Org.BouncyCastle.Crypto.Encodings.OaepEncoding oaepCipher = new Org.BouncyCastle.Crypto.Encodings.OaepEncoding(
                new RsaEngine(), new Org.BouncyCastle.Crypto.Digests.Sha256Digest());
            oaepCipher.Init(true, publicKey);

            // Zaszyfruj dane wiadomości
            return oaepCipher.ProcessBlock(content, 0, content.Length);
        }
		
		/// <summary>
        /// Wygeneruj 256-bitowy losowy klucz AES
        /// </summary>
        private byte[] GenerateRandom256BitsKey()
        {
            // Assigning 32 bytes to Aes.Key selects AES-256.
            byte[] key = new byte[32]; // 256 / 8 = 32 bytes
            // A cryptographic RNG is used because the key must be unpredictable.
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(key);
            }
            return key;
        }
        
        /// <summary>
        /// Wygeneruj 16 bajtów losowy IV
        /// </summary>
        private byte[] GenerateRandom16BytesIv()
        {
            // The AES block size is 16 bytes for every key length, so the CBC IV is 16 bytes.
            byte[] iv = new byte[16]; // AES IV = 16 bytes
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(iv);
            }
            return iv;
        }
	}
}
