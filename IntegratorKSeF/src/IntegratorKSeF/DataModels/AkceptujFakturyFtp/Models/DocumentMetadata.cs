/*
 * Maps the snake_case JSON keys of a document's metadata file onto properties for
 * System.Text.Json. data_statusu is read through CustomDateTimeConverter, and accountingType binds
 * to the int TypKsięgowy, so a non-integer value makes deserialization fail and DocumentService
 * falls back to default metadata.
 */
using System;
using System.Text.Json.Serialization;
using IntegratorKSeF.DataModels.KSeF2._0;

namespace IntegratorKSeF.DataModels.AkceptujFakturyFtp.Models
{
    internal class DocumentMetadata
    {
        [JsonPropertyName("status_dokumentu")]
        public string StatusDokumentu { get; set; }

        [JsonPropertyName("data_statusu")]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime DataStatusu { get; set; }

        [JsonPropertyName("uzytkownik_statusu")]
        public string UzytkownikStatusu { get; set; }

        [JsonPropertyName("opis_dokumentu")]
        public string OpisDokumentu { get; set; }

        [JsonPropertyName("notatka_dokumentu")]
        public string NotatkaDokumentu { get; set; }

        [JsonPropertyName("accountingType")]
        public int TypKsięgowy { get; set; }
    }
}
