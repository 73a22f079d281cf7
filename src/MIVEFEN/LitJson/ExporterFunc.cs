#region Header
/**
 * Delegates.cs
 *   JSON custom value exporter delegates
 **/
#endregion

namespace MIVEFEN.LitJson {
    /// <summary>
    /// The generic form is typed; the internal one takes object.
    /// </summary>
    internal delegate void ExporterFunc(object obj, JsonWriter writer);

    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
}
