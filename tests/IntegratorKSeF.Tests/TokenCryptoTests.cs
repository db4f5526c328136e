/*
 * Checks that TokenCryptoService, built from a key string, turns a token into a different stored
 * string and recovers it with the same key even in a new instance. A different key does not
 * recover it.
 */
using Xunit;

namespace IntegratorKSeF.Tests
{
    public class TokenCryptoTests
    {
        // "Haslo123" is plain text that is also valid base64.
        [Theory]
        [InlineData("20251010-EC-1234567890-ABCDEF|nip-1234567890|0123456789abcdef")]
        [InlineData("Haslo123")]
        public void TokenIsStoredEncryptedAndReadBack(string token)
        {
            var crypto = new TokenCryptoService("klucz-firmy");

            string stored = crypto.Encrypt(token);

            Assert.NotEqual(token, stored);
            // Encrypting an already stored value returns it unchanged, so saving twice does not
            // encrypt twice.
            Assert.Equal(stored, crypto.Encrypt(stored));
            Assert.Equal(token, crypto.Decrypt(stored));
            Assert.Equal(token, new TokenCryptoService("klucz-firmy").Decrypt(stored));
            // Decrypting with another key must not yield the original token.
            Assert.NotEqual(token, new TokenCryptoService("inny-klucz").Decrypt(stored));
        }
    }
}
