#region Header
/**
 * JsonType.cs
 *   Enumeration of suppoted JSON types
 **/
#endregion

namespace MIVEFEN.LitJson {
    /// <summary>
    /// None is 0, so an unset JsonType reads as None.
    /// </summary>
    public enum JsonType {
        None,
        Object,
        Array,
        String,
        Natural,
        Real,
        Boolean
    }
}
