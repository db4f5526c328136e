/*
 * Builds an X509Certificate2 that carries a private key from two files: a certificate file and a
 * PEM private key, which may be password-protected. BouncyCastle reads the key, which is then
 * converted to a .NET RSA or ECDsa object. That object is attached with CopyWithPrivateKey, and
 * the new certificate instance is returned. EC keys are accepted only on the three curves listed
 * in MapOidToCurve. Other key types or curves raise NotSupportedException.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace IntegratorKSeF.DataModels.KSeF2._0.Certificates
{
    internal class CertificateLoader
    {
        public X509Certificate2 LoadCertificateWithPkcs8(string certPath, string keyPath, string keyPassword)
        {
            // Both paths are checked up front, so a missing file fails with FileNotFoundException
            // before any parsing is done.
            if (!System.IO.File.Exists(certPath))
                throw new System.IO.FileNotFoundException($"Brak certyfikatu: {certPath}");
            if (!System.IO.File.Exists(keyPath))
                throw new System.IO.FileNotFoundException($"Brak klucza: {keyPath}");

            // Certyfikat bez klucza prywatnego
            var certificate = new X509Certificate2(certPath);

            // Załaduj klucz prywatny przez BouncyCastle
            AsymmetricKeyParameter privateKey;
            using (var reader = System.IO.File.OpenText(keyPath))
            {
                var pemReader = new PemReader(reader, new PasswordFinder(keyPassword));
                var obj = pemReader.ReadObject();

                // A PEM key pair yields its private half. Any other object is cast directly. If
                // ReadObject returns null, privateKey stays null, matches neither branch below,
                // and ends in NotSupportedException.
                if (obj is AsymmetricCipherKeyPair keyPair)
                    privateKey = keyPair.Private;
                else
                    privateKey = (AsymmetricKeyParameter)obj;
            }

            // Konwersja BouncyCastle → .NET RSA
            if (privateKey is RsaPrivateCrtKeyParameters rsaKey)
            {
                var rsaParams = DotNetUtilities.ToRSAParameters(rsaKey);
                var rsa = RSA.Create();
                rsa.ImportParameters(rsaParams);

                // CopyWithPrivateKey returns a new certificate object, and the one loaded from
                // certPath stays key-less.
                return certificate.CopyWithPrivateKey(rsa);
            }
            else if (privateKey is ECPrivateKeyParameters ecKey)
            {
                // Reads the key's named-curve OID, so this path needs a key that carries one.
                var curve = MapOidToCurve(ecKey.PublicKeyParamSet.Id);
                var parameters = new ECParameters
                {
                    Curve = curve,
                    // .NET needs D as long as the coordinates, so leading zero bytes are kept.
                    D = Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray((ecKey.Parameters.Curve.FieldSize + 7) / 8, ecKey.D)
                };
                // The public point Q is recomputed as G multiplied by D. Normalize puts it in
                // affine form so its X and Y coordinates can be read out.
                var point = ecKey.Parameters.G.Multiply(ecKey.D).Normalize();
                parameters.Q = new ECPoint
                {
                    X = point.AffineXCoord.GetEncoded(),
                    Y = point.AffineYCoord.GetEncoded()
                };

                var ecdsa = ECDsa.Create(parameters);
                return certificate.CopyWithPrivateKey(ecdsa);
            }
            else
                throw new NotSupportedException("Nieobsługiwany typ klucza prywatnego");
        }

        /// <summary>
        /// Returns the .NET named curve for an OID and throws NotSupportedException for any OID not
        /// listed.
        /// </summary>
        private ECCurve MapOidToCurve(string oid)
        {
            switch (oid)
            {
                case "1.2.840.10045.3.1.7": // P-256
                    return ECCurve.NamedCurves.nistP256;
                case "1.3.132.0.34": // P-384
                    return ECCurve.NamedCurves.nistP384;
                case "1.3.132.0.35": // P-521
                    return ECCurve.NamedCurves.nistP521;
                default:
                    throw new NotSupportedException($"Nieobsługiwana krzywa OID: {oid}");
            }
        }
    }

    /// <summary>
    /// Supplies keyPassword to PemReader as a char array when it needs to decrypt the key.
    /// </summary>
    internal class PasswordFinder : IPasswordFinder
    {
        private readonly string _password;
        public PasswordFinder(string password) { _password = password; }
        public char[] GetPassword() => _password.ToCharArray();
    }
}
