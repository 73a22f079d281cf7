/*
 * Five states, internal, so usable only inside this assembly.
 */
namespace MIVEFEN.LitJson {
    internal enum Condition {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
