/*
 * Asks the player to confirm going back to the menu, then ends the current game through
 * GameStarterAndEnder and, in its callback, settles the quit and opens a menu screen. Challenge
 * mode returns through ShowMenu, other modes through ShowMainMenu. With a server controller
 * present, quitting costs the prize in coins, saves the balance, notifies the other player and
 * disconnects.
 */
using MIVEFEN.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class GameMenu : MonoBehaviour
{
    public bool is3D;

    /// <summary>
    /// Assigned in Awake, so it points at the last GameMenu to wake.
    /// </summary>
    public static GameMenu instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Both branches show the same popup and differ only in the callback; declining does nothing.
    /// </summary>
    public void GetMenu()
    {
        if (ChallengeModeManager.challengeMode)
        {
            PopupController.ConfirmPopup(string.Empty, "Back to menu?", delegate (bool confirm)
            {
                if (confirm)
                {
                    GameStarterAndEnder.Instance.LostGame(ElevelName.GameStart, OnBackFromChallenge);
                }
            });
        }
        else
        {
            PopupController.ConfirmPopup(string.Empty, "Back to menu?", delegate (bool confirm)
            {
                if (confirm)
                {
                    GameStarterAndEnder.Instance.LostGame(ElevelName.GameStart, OnBackFromOtherGames);
                }
            });
        }
    }

    private void OnBackFromChallenge()
    {
        // Coins and disconnect are settled before the menu screen appears.
        GetMenuConfirm();
        GameManager.mainMenu.ShowMenu();
    }

    private void OnBackFromOtherGames()
    {
        GetMenuConfirm();
        GameManager.mainMenu.ShowMainMenu();
    }

    private void GetMenuConfirm()
    {
        if (ServerController.serverController)
        {
            // take coins
            ServerController.serverController.coins -= ServerController.serverController.prize;
            // For example, 50 coins minus an 80 prize gives -30, which is raised to minCoins.
            ServerController.serverController.coins = Mathf.Clamp(ServerController.serverController.coins, ServerController.serverController.minCoins, ServerController.serverController.maxCoins);
            // Stores the clamped balance, not the raw difference.
            SecurePrefs.SetInt(ConstantsManager.playerCoinsPrefsString, ServerController.serverController.coins);
            GameManager.mainMenu.SendMessage("UpdateCoins");
            // Sending an event to the other player that this player is quitting
            ServerController.serverController.SendRPCToNetworkView("OnOtherForceDisconnected");
            Network.Disconnect();
        }
        else if (MenuControllerGenerator.controller.useNetwork)
        {
        }
    }

    private void ChangeCamera(Button btn)
    {
        // The camera mode follows the button's state.
        is3D = btn.state;

        if (MenuControllerGenerator.controller)
        {
            Debug.Log("Camera Is " + (is3D ? "3D" : "2D"));
        }
    }
}
