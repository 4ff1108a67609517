/*
 * Writes DateTime values to JSON as date-only strings, and reads them back through the reader's
 * standard ISO 8601 date parsing.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TaxService.Core.Model.Converter.JsonConverters
{
    public class DateOnlyConverter : JsonConverter<DateTime>
    {
        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return reader.GetDateTime();
        }

        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
        {
            // For 2021-03-15T14:30 this writes 2021-03-15, so reading it back gives midnight of
            // that day.
            var stringValue = JsonEncodedText.Encode(value.ToString("yyyy-MM-dd"));
            writer.WriteStringValue(stringValue);
        }
    }
}
