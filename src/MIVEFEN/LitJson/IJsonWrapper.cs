namespace MIVEFEN.LitJson
{
    /// <summary>
    /// A value that knows which JSON type it holds.
    /// </summary>
    public interface IJsonWrapper
    {
        JsonType GetJsonType();
    }
}
