/*
 * Drives the LAN lobby over real sockets. Announce sends UDP multicast announcements that fill the
 * table list, and Until runs frames in real time until the lobby has reacted. The tests cover the
 * first-use notice, coin checks, joining and hosting, adding, removing and filtering
 * announcements, address and port checks, and the coin charge on leaving.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class LanTests
{
    public LanTests()
    {
        // Multicast needs an isolated network, so the constructor fails every test unless all
        // interfaces are loopback.
        Assert.True(NetworkInterface.GetAllNetworkInterfaces().All(i => i.NetworkInterfaceType == NetworkInterfaceType.Loopback),
            "the lobby uses multicast: run the LAN tests inside a network namespace (bash tests/run)");
    }

    /// <summary>Another lobby's announcement, as it reaches this one.</summary>
    static void Announce(string message)
    {
        using (var sender = new UdpClient())
        {
            byte[] data = Encoding.UTF8.GetBytes(message);
            sender.Send(data, data.Length, new IPEndPoint(IPAddress.Parse("224.0.5.23"), 5023));
        }
    }

    /// <summary>Runs frames in real time until the screen shows what is awaited.</summary>
    static string Until(Func<string, bool> done)
    {
        string screen = Program.Screen();
        // There are at most 300 rounds of a 10 ms sleep plus one frame, so a wait gives up after
        // roughly three seconds plus frame time.
        for (int i = 0; i < 300 && !done(screen); i++)
        {
            Thread.Sleep(10);
            Host.RunFrames(1);
            screen = Program.Screen();
        }
        Assert.True(done(screen), "still waiting, with the screen:\n" + screen);
        return screen;
    }

    static void OpenLobby(string prefs = null)
    {
        TestGame.ToMenu(prefs);
        TestGame.Do("click lan");
        TestGame.Do("click ok");
    }

    [Fact]
    public void LobbyListsTablesChecksTheCoinsAndJoins()
    {
        string prefs = TestGame.NewPrefs();
        TestGame.ToMenu(prefs);
        Assert.Contains("infoTitle: \"Wi-Fi notice\"", TestGame.Do("click lan"));
        TestGame.Do("click ok");
        TestGame.Do("click lanBack");
        // The Wi-Fi notice appears only on the first visit with these prefs.
        Assert.DoesNotContain("popup:", TestGame.Do("click lan"));

        // Announcements are pipe-separated: a prefix, the table name, the prize in coins, and a
        // flag where 1 adds the table and 0 removes it.
        Announce("zensazo.pool10|Bob, Prize - 1000|1000|1");
        Assert.Contains("table1: \"Bob, Prize - 1000\"", Until(s => s.Contains("table1")));
        Assert.Contains("infoTitle: \"Not enough coins\"", TestGame.Do("click table1"));
        TestGame.Do("click ok");
        Announce("zensazo.pool10|Bob, Prize - 1000|1000|0");
        Until(s => TablesManager.tables.Count == 0);
        // Waiting 16 seconds shows that the removed table does not come back.
        Assert.DoesNotContain("table1", TestGame.Do("wait 16"));

        Announce("zensazo.pool10|Ann, Prize - 20|20|1");
        Until(s => s.Contains("table1: \"Ann"));
        TestGame.Do("click table1");
        string screen = TestGame.Do("wait 1");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(NetworkPeerType.Client, Network.peerType);
        Assert.False(ServerController.serverController.isMyQueue);
        // Joined as a client, it is not this player's turn, so a shot applies no force.
        Assert.Contains("last force 0.00", TestGame.Do("click shot"));

        TestGame.Do("key escape");
        Assert.Contains("coins: \"480\"", TestGame.Do("click ok"));
        Assert.Equal(480, PlayerPrefs.GetInt("zensazo.pool10.player.coins"));
        // Leaving tells the other peer by RPC, then disconnects. The balances here and in the
        // hosting test, 480 and 450, differ by 30, the gap between the prizes 20 and 50.
        Assert.Contains("RPC OnOtherForceDisconnected() to Others", Host.Calls);
        Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HostingAnnouncesWaitsAndStartsTheGameFirstWhenAPlayerConnects()
    {
        OpenLobby();
        TestGame.Do("click prize");
        // The prize 1000 is rejected and the field shows 10; 50 is accepted.
        Assert.Contains("prize: \"10\"", TestGame.Do("type 1000"));
        TestGame.Do("click prize");
        Assert.Contains("prize: \"50\"", TestGame.Do("type 50"));

        string screen = TestGame.Do("click create");
        Assert.Contains("infoTitle: \"Waiting...\"", screen);
        Assert.Contains("ok: \"Cancel\"", screen);
        // The host hears its own announcement, named from the player and the prize, with the prize
        // in the comment field.
        Until(s => TablesManager.tables.Any(t => t.gameName == "Player, Prize - 50" && t.comment == "50"));
        TestGame.Do("click ok");
        Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);

        TestGame.Do("click create");
        // ConnectPlayer simulates a client joining; the host then loads the game and takes the
        // first turn.
        Assert.True(Host.ConnectPlayer());
        Until(s => Application.loadedLevelName == "Game");
        Assert.True(ServerController.serverController.isMyQueue);
        Assert.Contains("last force 0.60", TestGame.Do("click shot"));
        TestGame.Do("key escape");
        TestGame.Do("click ok");
        Assert.Equal(450, PlayerPrefs.GetInt("zensazo.pool10.player.coins"));
    }

    [Fact]
    public void AnnouncementsAreAddedOncePerMachineRemovedAndMalformedOnesIgnored()
    {
        OpenLobby();
        TestGame.Do("wait 0.2");
        Announce("zensazo.pool10|Ann|20");
        Announce("zensazo.pool10|Ann|20|1");
        // The three-field message lacks the flag and is ignored, and a second table from the same
        // sender is not added.
        Announce("zensazo.pool10|Ann again|30|1");
        Until(s => TablesManager.tables.Count > 0);
        // The pause and the extra frame let any late datagram arrive before the single-entry
        // check.
        Thread.Sleep(100);
        Host.RunFrames(1);
        Assert.Equal("Ann", TablesManager.tables.Single().gameName);
        Announce("zensazo.pool10|Ann|20|0");
        Until(s => TablesManager.tables.Count == 0);
        Assert.Empty(TablesManager.tables);
    }

    [Fact]
    public void AddressAndPortAreChecked()
    {
        OpenLobby();
        TestGame.Do("click ip");
        Assert.Contains("ip: \"127.0.0.1\"", TestGame.Do("type 300.1.1.1"));
        TestGame.Do("click ip");
        Assert.Contains("ip: \"127.0.0.2\"", TestGame.Do("type 127.0.0.2"));
        TestGame.Do("click port");
        Assert.Contains("port: \"6023\"", TestGame.Do("type 80"));
        TestGame.Do("click port");
        Assert.Contains("port: \"7000\"", TestGame.Do("type 7000"));
        TestGame.Do("click port");
        // Both 80 and 70000 reset the field to the default 6023, not to the last accepted 7000.
        Assert.Contains("port: \"6023\"", TestGame.Do("type 70000"));
    }

    [Fact]
    public void LeavingNeverTakesTheCoinsBelowTheMinimum()
    {
        OpenLobby();
        SecurePrefs.SetInt("zensazo.pool10.player.coins", 5);
        TestGame.Do("click connect");
        Until(s => Application.loadedLevelName == "Game");
        TestGame.Do("key escape");
        TestGame.Do("click ok");
        // With 5 coins, leaving takes the balance to 0 rather than below it.
        Assert.Equal(0, PlayerPrefs.GetInt("zensazo.pool10.player.coins"));
    }
}
