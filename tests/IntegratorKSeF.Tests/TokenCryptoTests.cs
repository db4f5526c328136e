using Xunit;

namespace IntegratorKSeF.Tests
{
    public class TokenCryptoTests
    {
        [Fact]
        public void TokenIsStoredEncryptedAndReadBack()
        {
            var crypto = new TokenCryptoService("klucz-firmy");
            string token = "20251010-EC-1234567890-ABCDEF|nip-1234567890|0123456789abcdef";

            string stored = crypto.Encrypt(token);

            Assert.NotEqual(token, stored);
            Assert.Equal(stored, crypto.Encrypt(stored));
            Assert.Equal(token, crypto.Decrypt(stored));
            Assert.Equal(token, new TokenCryptoService("klucz-firmy").Decrypt(stored));
            Assert.NotEqual(token, new TokenCryptoService("inny-klucz").Decrypt(stored));
        }
    }
}
