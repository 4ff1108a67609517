/*
 * Uses the same date-only JSON format as the non-nullable converter, but for DateTime? properties.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TaxService.Core.Model.Converter.JsonConverters
{
    public class NullableDateOnlyConverter : JsonConverter<DateTime?>
    {
        public override DateTime? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return reader.GetDateTime();
        }

        public override void Write(Utf8JsonWriter writer, DateTime? value, JsonSerializerOptions options)
        {
            // A null value reaching this method is written as today's local date, not as JSON
            // null.
            var stringValue = JsonEncodedText.Encode((value ?? DateTime.Today).ToString("yyyy-MM-dd"));
            writer.WriteStringValue(stringValue);
        }
    }
}
