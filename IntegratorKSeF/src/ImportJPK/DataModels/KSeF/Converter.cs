/*
 * Turns objects and string dictionaries into JSON text, or into UTF-8 StringContent bodies with
 * the application/json media type. Both object conversions share one System.Text.Json options
 * instance. The dictionary conversion goes through Newtonsoft.Json with its default settings
 * instead, so the two paths can format the same data differently.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

using System.Text.Json;
using System.Text.Json.Serialization;
using System;
using System.Net.Http.Headers;
using System.Security.Policy;
using System.Security.Cryptography;
using System.Linq;
using System.Text.Json.Nodes;

namespace ImportJPK.DataModels.KSeF
{
    /// <summary>
    /// klasa konwertera JSON &lt;-&gt; listą pól dla protokołu HTTP
    /// </summary>
    internal static class Converter
    {
        /// <summary>
        /// Shared by both object conversions: output is compact, null properties are left out and
        /// enums are written as their names, not numbers. For reading, comments are skipped,
        /// trailing commas are allowed and property names match without regard to case.
        /// </summary>
        private static readonly JsonSerializerOptions _settings = new JsonSerializerOptions()
        {
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,

            WriteIndented = false,
            PropertyNameCaseInsensitive = true,
            #region Null handling controls
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            #endregion
            Converters = { new JsonStringEnumConverter() }
        };

        /// <summary>
        /// Each key becomes a JSON property and each value a JSON string, e.g. key a with value "1"
        /// gives {"a":"1"}.
        /// </summary>
        public static StringContent ConvertDicToJson(Dictionary<string, string> dict)
        {
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(dict);
            return new StringContent(json, Encoding.UTF8, "application/json");
        }

        public static StringContent ConvertObjectToJson(object obj)
            => new StringContent(JsonSerializer.Serialize(obj, _settings), Encoding.UTF8, "application/json");
        /// <summary>
        /// Uses the same serialisation as ConvertObjectToJson but returns the raw string instead of
        /// an HTTP content object.
        /// </summary>
        public static string ConvertToJson(object obj)
            => JsonSerializer.Serialize(obj, _settings);



    }
}
