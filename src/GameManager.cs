public class GameManager
{
    /// <summary>Set by MainMenu in its Awake.</summary>
    public static MainMenu mainMenu;
}
