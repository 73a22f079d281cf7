/*
 * Drives the LAN multiplayer menu. While it is enabled, it listens for announced tables, refreshes
 * the list on a timer and fills the clickable slots from TablesManager.tables in Update. Clicking
 * a slot checks that table's prize against the player's stored coins, then connects. StartServer
 * instead hosts a one-player server, announces it with the prize in the comment field, and waits
 * behind a popup. While hosting, the RefreshHosts timer is cancelled; WaitForPlayer restarts it
 * once waiting ends, and RefreshHostsC cancels and restarts it around each refresh.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class MultiModeManager : MonoBehaviour
{
    public TextMesh serverIP_text, serverPortConnect_text, serverPortCreate_text;
    public TextMesh prize_text;
    public GameObject[] hostsGO;
    public TextMesh[] hosts;
    /// <summary>
    /// Holds the HostData shown in each slot so a click can be mapped back to its table. It has
    /// room for five entries, matching the five GameNameClick handlers, and hosts and hostsGO are
    /// indexed in step with it.
    /// </summary>
    HostData[] hostArray = new HostData[5];

    void OnEnable()
    {
        StartCoroutine(InitMulticast());
    }

    IEnumerator InitMulticast()
    {
        // Every slot is cleared and hidden before listening starts. The 0.1 second wait puts Init
        // and Listen on different frames, and the first RefreshHosts runs with no delay.
        TablesManager.Init();
        for (int i = 0; i < hosts.Length; i++)
        {
            hosts[i].text = string.Empty;
            hostsGO[i].SetActive(false);
        }
        yield return new WaitForSeconds(0.1f);
        TablesManager.Listen();

        InvokeRepeating("RefreshHosts", 0f, ConstantsManager.refreshRepeatRate);
    }

    void OnDisable()
    {
        // CancelInvoke with no name stops RefreshHosts and any other pending invoke on this
        // component.
        CancelInvoke();
        TablesManager.StopListen();
    }

    void Update()
    {
        // Update only fills slots and never clears them, so a host that disappears stays visible
        // until RefreshHosts empties every slot. k keeps counting past the slot count, so extra
        // tables are skipped, and NAT hosts are left out while the filter is on.
        if (Network.peerType == NetworkPeerType.Disconnected)
        {
            if (!ServerController.serverController)
                return;

            int k = 0;
            foreach (HostData target in TablesManager.tables)
            {
                if (MasterServerGUI.filterNATHosts && target.useNat)
                    continue;

                if (k < hosts.Length)
                {
                    hostArray[k] = target;
                    hostsGO[k].SetActive(true);
                    hosts[k].text = target.gameName;
                }
                ++k;
            }
        }
    }

    /// <summary>
    /// n is a slot index from 0 to 4. The host's comment holds the prize string that StartServer
    /// announces. For example, a comment of "500" with 300 stored coins shows the not-enough-coins
    /// popup; with 500 or more, it sets that prize locally, stops listening and connects to the
    /// host's first IP on the default port.
    /// </summary>
    void GameClickGeneric(int n)
    {
        if (PopupController.popupIsActive)
            return;

        if (MainMenu.playerNameString == string.Empty)
            return;

        if (TablesManager.tables.Count >= n + 1)
        {
            if (int.Parse(hostArray[n].comment) > SecurePrefs.GetInt(ConstantsManager.playerCoinsPrefsString, ConstantsManager.startCoins))
            {
                PopupController.InfoPopup("Not enough coins", "You don't have enough\ncoins for this.", "OK", null);
            }
            else
            {
                ServerController.serverController.prize = int.Parse(hostArray[n].comment);
                HostData hostData = new HostData();
                hostData.ip = hostArray[n].ip;
                hostData.port = hostArray[n].port;

                TablesManager.StopListen();
                Network.Connect(hostData.ip[0], ConstantsManager.defaultPort);

            }

        }
    }

    void GameNameClick_1()
    {
        GameClickGeneric(0);
    }

    void GameNameClick_2()
    {
        GameClickGeneric(1);
    }

    void GameNameClick_3()
    {
        GameClickGeneric(2);
    }

    void GameNameClick_4()
    {
        GameClickGeneric(3);
    }

    void GameNameClick_5()
    {
        GameClickGeneric(4);
    }

    void Connect()
    {
        if (PopupController.popupIsActive)
            return;

        if (MainMenu.playerNameString == string.Empty)
            return;

        // Uses the typed address and port; int.Parse throws if the port text is not a whole
        // number.
        Network.Connect(serverIP_text.text, int.Parse(serverPortConnect_text.text));
    }

    void StartServer()
    {
        if (PopupController.popupIsActive)
            return;

        // The prize is set and the waiting popup is shown even when the name is empty; only
        // starting the server and announcing need a name. The announced name reads like "<name>,
        // Prize - 500", and the comment "500" is what GameClickGeneric parses.
        ServerController.serverController.prize = int.Parse(prize_text.text);
        if (MainMenu.playerNameString != string.Empty)
        {
            CancelInvoke("RefreshHosts");
            Network.InitializeServer(1, ConstantsManager.defaultPort);
            TablesManager.StartAnnounce(ConstantsManager.MasterServerGameType, MainMenu.playerNameString + ", Prize - " + ServerController.serverController.prize, ServerController.serverController.prize.ToString());
        }

        // Pressing Cancel on this popup runs Disconnect, which also ends the announce.
        PopupController.InfoPopup("Waiting...", "Waiting for other player\nto connect.\n" + Network.player.ipAddress + ":" + Network.player.port, "Cancel", () => Disconnect());
        StartCoroutine(WaitForPlayer());
    }

    /// <summary>
    /// Waits until the popup is closed or a client connects, stops announcing, and after two
    /// seconds resumes refreshing the list. HidePopup(false) closes the popup without running its
    /// Cancel callback, so a connected client is not disconnected.
    /// </summary>
    IEnumerator WaitForPlayer()
    {
        while (PopupController.popupIsActive && Network.connections.Length == 0)
            yield return null;

        yield return null;
        yield return null;

        TablesManager.StopAnnounce();

        yield return new WaitForSeconds(2);

        TablesManager.Refresh();
        InvokeRepeating("RefreshHosts", 0f, ConstantsManager.refreshRepeatRate);

        if (PopupController.popupIsActive)
            PopupController.HidePopup(false);
    }

    void Disconnect()
    {
        Network.Disconnect();
        TablesManager.StopAnnounce();
    }

    void RefreshHosts()
    {
        for (int i = 0; i < hosts.Length; i++)
        {
            hosts[i].text = string.Empty;
            hostsGO[i].SetActive(false);
        }

        StartCoroutine(RefreshHostsC());
    }

    IEnumerator RefreshHostsC()
    {
        // Stops the repeating call first so it cannot fire again while this coroutine waits. The
        // restart uses refreshRepeatRate as its first delay, so each cycle takes about that rate
        // plus 0.4 seconds and a frame.
        CancelInvoke("RefreshHosts");

        yield return new WaitForSeconds(0.2f);
        TablesManager.StopAnnounce();

        yield return null;
        TablesManager.Refresh();

        yield return new WaitForSeconds(0.2f);
        InvokeRepeating("RefreshHosts", ConstantsManager.refreshRepeatRate, ConstantsManager.refreshRepeatRate);
    }

}
