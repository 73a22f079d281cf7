#region Header
/**
 * FactoryFunc.cs
 * Class factory delegates.
 **/
#endregion

namespace MIVEFEN.LitJson {
    /// <summary>
    /// The generic form is typed; the internal one returns object.
    /// </summary>
    internal delegate object FactoryFunc();

    public delegate T FactoryFunc<T>();
}
