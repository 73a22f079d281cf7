using UnityEngine;

public class Menu : MonoBehaviour
{
    /// <summary>Off until the loader is done, and while the tutorial is open.</summary>
    public static bool buttonEnable;
}
