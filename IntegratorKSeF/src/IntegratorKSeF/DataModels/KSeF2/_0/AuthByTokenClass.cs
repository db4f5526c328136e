/*
 * Declares the JSON shapes of the token sign-in request and of the service's public certificate
 * list. It also holds a System.Text.Json converter for dates written as date and time separated by
 * a space.
 */
using ImportJPK;
using ImportJPK.DataModels.KSeF;
using ImportJPK.Windows;
using IntegratorKSeF.DataModels.KSeF;
using IntegratorKSeF.DataModels.KSeF2._0;
using IntegratorKSeF.DataModels.KSeF2._0.Certificates;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Serialization;
using System.Windows;
using System.Xml.Serialization;

namespace IntegratorKSeF.DataModels.KSeF2._0
{
    /// <summary>
    /// Body that GenerateSessionToken serializes: the challenge, the NIP context and the token
    /// encrypted with the service's public key.
    /// </summary>
    internal class AuthByTokenClass
    {
        public string Challenge { get; set; }
        public ContextIdentifier2 ContextIdentifier { get; set; }
        public string EncryptedToken { get; set; }
    }

    /// <summary>
    /// One entry of the list GetCerts returns. A sign-in picks the entry whose usage contains
    /// KsefTokenEncryption and passes its base64 certificate text to the token encryption.
    /// </summary>
    internal class CertificateResponse
    {
        public string certificate { get; set; }
        public DateTime validFrom { get; set; }
        public DateTime validTo { get; set; }
        public List<string> usage { get; set; }
    }
    public class CustomDateTimeConverter : System.Text.Json.Serialization.JsonConverter<DateTime>
    {
        /// <summary>
        /// Accepts only the exact pattern yyyy-MM-dd HH:mm:ss in invariant culture. A T separator,
        /// fractional seconds or an offset fails the match and yields default(DateTime) instead of
        /// an error, so a bad value cannot be told apart from the minimum DateTime.
        /// </summary>
        public override DateTime Read(
            ref System.Text.Json.Utf8JsonReader reader,
            Type typeToConvert,
            System.Text.Json.JsonSerializerOptions options)
        {
            var dateString = reader.GetString();
            if (DateTime.TryParseExact(
                    dateString,
                    "yyyy-MM-dd HH:mm:ss",
                    System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None,
                    out var result))
            {
                return result;
            }
            return default;
        }

        /// <summary>
        /// Writes the same pattern and drops fractional seconds and the Kind, so a value read back
        /// equals the original only to the whole second.
        /// </summary>
        public override void Write(
            System.Text.Json.Utf8JsonWriter writer,
            DateTime value,
            System.Text.Json.JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
