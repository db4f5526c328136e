/*
 * Encrypts and decrypts strings with AES, deriving both the key and the IV from one passphrase,
 * and returns Base64 text. Encrypt skips text that IsEncrypted recognises, and Decrypt returns its
 * input unchanged on any failure. Either method can therefore be called on a stored value whether
 * it is plain or already encrypted.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.Xml;
using System.Security.Principal;

    // Helper class to encrypt and decrypt Access Token
public class TokenCryptoService
{
    private readonly byte[] _key;
    private readonly byte[] _iv;

    /// <summary>
    /// SHA-256 gives a 32-byte key, so AES runs with a 256-bit key. MD5 gives the 16 bytes that
    /// match the AES block size for the IV.
    /// </summary>
    public TokenCryptoService(string key)
    {
        using (var sha = SHA256.Create())
            _key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));

        using (var md5 = MD5.Create())
            _iv = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
    }

    public string Encrypt(string plain)
    {
        if (IsEncrypted(plain))
            return plain;

        using (var aes = Aes.Create())
        {
            aes.Key = _key;
            aes.IV = _iv;

            using (var encryptor = aes.CreateEncryptor())
            using (var ms = new MemoryStream())
            using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            using (var writer = new StreamWriter(cs))
            {
                writer.Write(plain);
                // Flushing the writer and then FlushFinalBlock writes the padded last block.
                // Reading ms before this would return truncated ciphertext.
                writer.Flush();
                cs.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
    public string Decrypt(string cipherBase64)
    {
        try
        {
            // Bad Base64, or a key or padding that does not match, ends in the catch below.
            var cipher = Convert.FromBase64String(cipherBase64);

            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                aes.IV = _iv;

                using (var decryptor = aes.CreateDecryptor())
                using (var ms = new MemoryStream(cipher))
                using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                using (var reader = new StreamReader(cs))
                {
                    return reader.ReadToEnd();
                }
            }
        }
        catch
        {
            // If it fails -> return as-is (migration compatibility)
            return cipherBase64;
        }
    }
    public bool IsEncrypted(string text)
    {
        try
        {
            // Text that is not valid Base64 throws here and is reported as not encrypted.
            Convert.FromBase64String(text);
            // A plain value can be valid base64 too, so only text that decrypts under this key counts.
            return text == "" || Decrypt(text) != text;
        }
        catch
        {
            return false;
        }
    }
}
