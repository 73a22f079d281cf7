using UnityEngine;

public class MasterServerGUI : MonoBehaviour
{
    /// <summary>Tables behind NAT are left out of the lobby's list when set.</summary>
    public static bool filterNATHosts;
}
