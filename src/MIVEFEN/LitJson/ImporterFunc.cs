#region Header
/**
 * ImporterFunc.cs
 * JSON conversion delegates.
 **/
#endregion

namespace MIVEFEN.LitJson {
    /// <summary>
    /// Untyped form of the generic delegate below; callers cast results themselves.
    /// </summary>
    internal delegate object ImporterFunc(object input);

    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
