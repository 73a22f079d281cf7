#region Header
/**
 * WrapperFactory.cs
 * Delegate definition for wrapper factories.
 **/
#endregion

namespace MIVEFEN.LitJson {
    /// <summary>
    /// Parameterless, so any IJsonWrapper type can be plugged in.
    /// </summary>
    public delegate IJsonWrapper WrapperFactory();
}
