/*
 * Level names; none is value zero, so default(ElevelName) is none.
 */
namespace MIVEFEN.Utils
{
    public enum ElevelName
    {
        none,
        GameStart,
        Game,
        challenge,
    }
}
