using System.Collections;
using MIVEFEN.Utils;
using UnityEngine;

/// <summary>
/// The LAN game's side of the menu: the prize, the player's coins and whose turn it is.
/// </summary>
public class ServerController : MonoBehaviour
{
    public static ServerController serverController;

    public int prize = ConstantsManager.defaultPrize;
    public int coins;
    public int minCoins = 0;
    public int maxCoins = 999999;
    public bool isMyQueue;

    void OnPlayerConnected(NetworkPlayer player)
    {
        isMyQueue = true;
        StartCoroutine(StartGame());
    }

    void OnConnectedToServer()
    {
        isMyQueue = false;
        StartCoroutine(StartGame());
    }

    /// <summary>
    /// Waits for the lobby to close its waiting popup, then leaves the menu for the Game level.
    /// </summary>
    IEnumerator StartGame()
    {
        serverController = this;
        coins = SecurePrefs.GetInt(ConstantsManager.playerCoinsPrefsString, ConstantsManager.startCoins);
        while (PopupController.popupIsActive)
            yield return null;
        GameManager.mainMenu.SendMessage("OnLoadMulti");
        GameManager.mainMenu.SendMessage("HideMenu");
        SystemBack.OnSystemBack = () => GameMenu.instance.SendMessage("GetMenu");
        MenuControllerGenerator.controller.LoadLevel(MenuControllerGenerator.controller.game);
        GameStarterAndEnder.Instance.LoadGame(ElevelName.Game);
    }

    public void SendRPCToNetworkView(string name)
    {
        networkView.RPC(name, RPCMode.Others);
    }
}
