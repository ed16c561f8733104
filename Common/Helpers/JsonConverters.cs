/*
 * Two Json.NET converters that round numbers as they are written. One handles a double (or
 * double?) and the other a WPF Point (or Point?), which it writes as invariant "x,y" text. Reading
 * gives the values back unchanged, with null mapped to null or to the type's default.
 */
using System;
using System.Windows;
using Newtonsoft.Json;

namespace Common
{
    /// <summary>Writes a double rounded to the digits given ([JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]).</summary>
    public class RoundedDoubleJsonConverter : JsonConverter
    {
        private readonly int digits;

        public RoundedDoubleJsonConverter(int digits)
        {
            this.digits = digits;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(double) || objectType == typeof(double?);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Math.Round rounds a midpoint to even: with digits 2, 0.125 is written as 0.12.
            if (value == null) writer.WriteNull();
            else writer.WriteValue(Math.Round((double)value, digits));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null token gives null for a nullable target and 0 for a plain double.
            if (reader.TokenType == JsonToken.Null) return objectType == typeof(double?) ? (object)null : 0d;
            // Json.NET gives a double or a long here; a string such as "1.5" is also parsed, in
            // the invariant culture.
            return Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Writes a Point as Json.NET does ("x,y"), each coordinate rounded to the digits given.</summary>
    public class RoundedPointJsonConverter : JsonConverter
    {
        private readonly int digits;

        public RoundedPointJsonConverter(int digits)
        {
            this.digits = digits;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Point) || objectType == typeof(Point?);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            var point = (Point)value;
            // Invariant culture keeps the comma as the separator: (1.23456, 2) with digits 2
            // becomes "1.23,2".
            writer.WriteValue(new Point(Math.Round(point.X, digits), Math.Round(point.Y, digits)).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return objectType == typeof(Point?) ? (object)null : default(Point);
            // Point.Parse reads the same invariant "x,y" form that WriteJson writes.
            return Point.Parse((string)reader.Value);
        }
    }
}
