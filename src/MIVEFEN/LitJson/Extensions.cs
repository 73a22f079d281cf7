/*
 * Writes a named property in one call on a JsonWriter: each overload writes the name, then the
 * value through the writer's Write of the same type.
 */
namespace MIVEFEN.LitJson.Extensions
{
    public static class JsonWriterExtensions
    {
        public static void WriteProperty(this JsonWriter writer, string name, double value)
        {
            writer.WritePropertyName(name);
            writer.Write(value);
        }

        /// <summary>
        /// An int argument binds here rather than to the double overload, so 5 is written 5, not
        /// 5.0.
        /// </summary>
        public static void WriteProperty(this JsonWriter writer, string name, long value)
        {
            writer.WritePropertyName(name);
            writer.Write(value);
        }

        public static void WriteProperty(this JsonWriter writer, string name, string value)
        {
            writer.WritePropertyName(name);
            writer.Write(value);
        }

        public static void WriteProperty(this JsonWriter writer, string name, bool value)
        {
            writer.WritePropertyName(name);
            writer.Write(value);
        }
    }
}
