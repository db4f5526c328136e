/*
 * Turns an authorization token and a challenge timestamp into encrypted text in one of two ways.
 * One runs an external program with the static publicKey and returns its standard output; the
 * other works in process with MyCryptoService and a base64 certificate and returns base64.
 */
using ImportJPK.Windows;
using System;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Text;
using System.Text.Json.Nodes;
using System.Windows;
using IntegratorKSeF.DataModels.KSeF2._0.Cryptography;

namespace KSeF.Tools
{
    public static class KSeFHelper
    {
        /// <summary>
        /// Must be assigned before GetEncryptedToken, which passes it as the program's second
        /// argument; null is sent as an empty quoted string.
        /// </summary>
        public static string publicKey;

        public static string GetEncryptedToken(string token, DateTimeOffset challengeTimeStamp)
        {
            // The plain text is the token, a bar and the timestamp in Unix milliseconds, e.g.
            // abc|1234.
            var text = token + "|" + challengeTimeStamp.ToUnixTimeMilliseconds().ToString();
            Process process = new Process();
            process.StartInfo.FileName = "./Integrator/AutohrizeApp.exe";
            process.StartInfo.Arguments = QuoteArgument(text) + " " + QuoteArgument(publicKey);
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            // Standard output is read to the end before WaitForExit, so a full output pipe cannot
            // stall the child. The text is returned as printed, including any trailing newline.
            var result = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            process.Dispose();
            return result;
        }

        private static string QuoteArgument(string value)
        {
            // Wraps the value in quotes and escapes inner quotes with a backslash: a"b becomes
            // "a\"b".
            return "\"" + (value ?? "").Replace("\"", "\\\"") + "\"";
        }

        public static string GetEncryptedToken2(string token, DateTimeOffset challengeTimeStamp, string certificate64)
        {
            var text = token + "|" + challengeTimeStamp.ToUnixTimeMilliseconds().ToString();

            // Builds the same plain text as GetEncryptedToken and encodes it as UTF-8 before
            // encryption.
            var bytes = System.Text.Encoding.UTF8.GetBytes(text);
            return EncryptWithCertificateBase64(certificate64, bytes);
        }

        public static string EncryptWithCertificateBase64(string base64Certificate, byte[] bytes)
        {
            var encryptedBytes = MyCryptoService.EncryptWithCertificate(base64Certificate, bytes);
            
            return Convert.ToBase64String(encryptedBytes);
        }
    }
}
