using UnityEngine;

public class MenuControllerGenerator : MonoBehaviour
{
    public static MenuControllerGenerator controller;

    public string game = "Game";
    public string level;
    public bool useNetwork;

    void Awake()
    {
        controller = this;
    }

    /// <summary>
    /// GameStarterAndEnder loads the level; this keeps which level it is and whether the game is
    /// played over the network.
    /// </summary>
    public void LoadLevel(string level)
    {
        this.level = level;
        useNetwork = Network.peerType != NetworkPeerType.Disconnected;
    }
}
