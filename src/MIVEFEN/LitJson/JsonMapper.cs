/*
 * Serializes a value to JSON text: ToJson makes a fresh JsonWriter, and WriteValue writes null,
 * strings, bools and the built-in integer and real types itself and hands any other value to the
 * exporter registered for its type or its nearest base type. The exporters live in a static
 * dictionary shared by the whole program, so a type's exporter must be registered before the first
 * ToJson that meets it.
 */
using System;
using System.Collections.Generic;

namespace MIVEFEN.LitJson
{
    /// <summary>
    /// Turns values into JSON text through the exporter registered for each value's type.
    /// </summary>
    public static class JsonMapper
    {
        private static readonly Dictionary<Type, ExporterFunc> exporters = new Dictionary<Type, ExporterFunc>();
        private static readonly Dictionary<Type, Dictionary<Type, ImporterFunc>> importers = new Dictionary<Type, Dictionary<Type, ImporterFunc>>();

        public static void RegisterExporter<T>(ExporterFunc<T> exporter)
        {
            // A later registration for the same type replaces the earlier one; the wrapper casts
            // the object back to T before calling it.
            exporters[typeof(T)] = (obj, writer) => exporter((T)obj, writer);
        }

        public static void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer)
        {
            if (!importers.ContainsKey(typeof(TJson)))
                importers[typeof(TJson)] = new Dictionary<Type, ImporterFunc>();
            importers[typeof(TJson)][typeof(TValue)] = input => importer((TJson)input);
        }

        public static string ToJson(object obj)
        {
            JsonWriter writer = new JsonWriter();
            WriteValue(obj, writer);
            return writer.ToString();
        }

        private static void WriteValue(object obj, JsonWriter writer)
        {
            ExporterFunc exporter;
            // A null goes through the string overload, which writes the literal null; smaller
            // integer types widen to long and float to double, so 2f comes out as 2.0, and a type
            // with no exporter throws.
            if (obj == null || obj is string)
                writer.Write((string)obj);
            else if (obj is bool)
                writer.Write((bool)obj);
            else if (obj is int || obj is long || obj is short || obj is byte)
                writer.Write(Convert.ToInt64(obj));
            else if (obj is float || obj is double)
                writer.Write(Convert.ToDouble(obj));
            else if (TryGetExporter(obj.GetType(), out exporter))
                exporter(obj, writer);
            else
                throw new ArgumentException("No exporter is registered for " + obj.GetType());
        }

        /// <summary>An exporter for a base type serves its subtypes too (Type's is for RuntimeType).</summary>
        private static bool TryGetExporter(Type type, out ExporterFunc exporter)
        {
            // Walks from the type itself up to object, so an exporter for the exact type wins over
            // one for a base type.
            for (Type t = type; t != null; t = t.BaseType)
                if (exporters.TryGetValue(t, out exporter))
                    return true;
            exporter = null;
            return false;
        }
    }
}
