/*
 * Json.NET converters that turn empty or placeholder values into type defaults on read.
 * NullDateTimeConverter maps null, short text and zero dates to DateTime.MinValue, and writes
 * MinValue back as JSON null. With a format, it writes other dates as text in that format. The
 * decimal and int converters read null or "" as 0 and write values unchanged.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;
namespace Dalledex.TrayApiClient
{
    public class Class1
    {
        public Class1()
        {
        }
    }
    public class NullDateTimeConverter : Newtonsoft.Json.Converters.DateTimeConverterBase
    {
        /// <summary>
        /// Null when the parameterless constructor is used, in which case WriteJson leaves date
        /// output to Json.NET; the request models pass "yyyy-MM-dd" through their JsonConverter
        /// attributes.
        /// </summary>
        private string format;
        public NullDateTimeConverter()
        {
        }
        public NullDateTimeConverter(string format)
        {
            this.format = format;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null)
            {
                return DateTime.MinValue;
            }

            // Json.NET may have read an ISO text as a date already; it is kept as it is, since
            // turning it back into text would follow the current culture.
            if (reader.Value is DateTime)
            {
                return reader.Value;
            }

            var dateValue = reader.Value.ToString();
            // Any text under 10 characters, such as "2020-1-5" (8 characters), is treated as no
            // date instead of being parsed.
            if (dateValue.Length < 10)
            {
                return DateTime.MinValue;
            }

            if (dateValue == "0000-00-00")
            {
                return DateTime.MinValue;
            }

            if (dateValue == "0000-00-00 00:00:00")
            {
                return DateTime.MinValue;
            }

            // "2021-03-05 10:00:00" parses to 5 March 2021 10:00 in any culture; text that cannot
            // be parsed throws FormatException.
            return DateTime.Parse(dateValue, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var dateValue = (DateTime)value;
            // MinValue stands for "no date", so a value read from "0000-00-00" is written back as
            // null.
            if (dateValue == DateTime.MinValue)
            {
                writer.WriteNull();
                return;
            }

            if (this.format == null)
            {
                writer.WriteValue(value);
                return;
            }

            // With "yyyy-MM-dd", 5 March 2021 is written as "2021-03-05" and the time of day is
            // dropped.
            writer.WriteValue(dateValue.ToString(this.format));
        }
    }

    public class NullDecimalConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal);
        }

        /// <summary>
        /// Null and "" become 0. Any other value is read as a number with the invariant culture,
        /// so "12.50" gives 12.50.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null || reader.Value.ToString() == string.Empty)
            {
                return 0m;
            }

            return Convert.ToDecimal(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The value is written as it is, so 0 read from null goes back out as 0, not null.
            writer.WriteValue(value);
        }
    }

    public class NullIntConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(int);
        }

        /// <summary>
        /// Null and "" become 0. Any other value is read as a number with the invariant culture.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null || reader.Value.ToString() == string.Empty)
            {
                return 0;
            }

            // A floating-point reader value is rounded to even: 12.5 gives 12. A string such as
            // "12.5" throws FormatException.
            return Convert.ToInt32(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value);
        }
    }
}
