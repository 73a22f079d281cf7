#region Header
/**
 * JsonIgnoreWhen.cs
 * Flags how an attribute should be ignored.
 **/
#endregion

using System;

namespace MIVEFEN.LitJson {
    /// <summary>
    /// Flags: Serializing | Deserializing, value 3, ignores both ways; Never sets no bits.
    /// </summary>
    [Flags]
    public enum JsonIgnoreWhen {
        Never = 0,
        Serializing = 1,
        Deserializing = 2
    }
}
