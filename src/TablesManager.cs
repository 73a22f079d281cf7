/*
 * Finds game tables on the local network over UDP multicast and announces this host's own table.
 * Init must run first to create the shared socket. Listen then starts an asynchronous receive
 * loop: each Receive call re-arms itself while listening is true, and it adds or removes hosts in
 * tables based on pipe-separated messages. StartAnnounce sends a message ending in 1 every 0.2 s
 * until StopAnnounce is called, which then sends ten messages ending in 0.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;

public class TablesManager : MonoBehaviour {
	const string multicastIP = "224.0.5.23";
	const int multicastPort = 5023;
	static UdpClient udpClient;
	static IPAddress ip;
	static IPEndPoint endpoint;
	static IPEndPoint localEP;
	static TablesManager instance;
	static bool listening;
	static bool announcing;

	static string g_type;
	static string g_name;
	static string g_comment;

	public static System.Collections.Generic.HashSet<HostData> tables = new System.Collections.Generic.HashSet<HostData>();
	public static event System.Action<HostData> onAddHost;
	public static event System.Action<HostData> onDeleteHost;

	/// <summary>
	/// Keeps a single persistent instance, and a duplicate destroys its whole GameObject. The
	/// static methods run coroutines through instance, so one must exist before they are called.
	/// </summary>
	void Awake () {
		if (instance)
			DestroyImmediate (gameObject);
		else {
			DontDestroyOnLoad (this);
			instance = this;
		}
	}

	public static void Init () {
		ip = IPAddress.Parse(multicastIP);
		endpoint =  new IPEndPoint(ip, multicastPort);
		localEP =  new IPEndPoint(IPAddress.Any, multicastPort);
		udpClient = new UdpClient(localEP);
		// With loopback off, this host does not receive its own announcements, so it never lists
		// itself.
		udpClient.MulticastLoopback = false;
		udpClient.JoinMulticastGroup(ip);
	}

	public static void Refresh () {
		instance.StartCoroutine (instance.RefreshC ());
	}

	IEnumerator RefreshC () {
		tables.Clear ();
		// Clearing the flag first lets Listen start a fresh receive on the new socket. The receive
		// pending on the closed socket then ends with ObjectDisposedException and does not re-arm.
		listening = false;
		udpClient.Close ();
		yield return new WaitForSeconds (0.1f);
		udpClient = new UdpClient (localEP);
		udpClient.MulticastLoopback = false;
		udpClient.JoinMulticastGroup(ip);
		yield return null;

		if (listening == false)
			Listen ();
	}

	public static void Listen () {
		if (listening)
			return;
		listening = true;
		udpClient.BeginReceive (instance.Receive, null);
	}

	public static void StopListen () {
		listening = false;
		tables.Clear ();
		udpClient.Close ();
	}


	/// <summary>
	/// Runs as an asynchronous socket callback on a thread-pool thread, so the onAddHost and
	/// onDeleteHost handlers run there too.
	/// </summary>
	void Receive (System.IAsyncResult ar) {
		byte[] receiveBytes;
		IPEndPoint remote = new IPEndPoint (IPAddress.Any, 0);
		try {
			receiveBytes = udpClient.EndReceive (ar, ref remote);
		} catch (System.ObjectDisposedException e) {
			// el socket se cerro, nos vamos
			return;
		} catch (System.Exception e) {
			// algun otro error, nos aseguramos de seguir escuchando
			if (listening)
				udpClient.BeginReceive (Receive, null);
			return;
		}

		HostData data = new HostData();
		data.ip = new string[1];
		data.ip [0] = remote.Address.ToString();
		data.port = remote.Port;
		// The expected form is type|name|comment|flag. For example, "T|N|C|1" splits into four
		// fields and adds the host; any fields past the fourth are ignored.
		string[] fields = Encoding.UTF8.GetString(receiveBytes).Split(new char[]{'|'});
		if (fields.Length < 4) {
			// este mensaje no es para mi. string malformado.
			if (listening)
				udpClient.BeginReceive (Receive, null);
			return;
		}
		data.gameType = fields [0];
		data.gameName = fields [1];
		data.comment = fields [2];
		// Hosts are matched by sender address only, not port. A second table from the same IP is
		// therefore ignored until the first one is removed.
		bool known = false;
		foreach (var table in tables) {
			if (table.ip [0] == data.ip [0]) {
				known = true;
				break;
			}
		}
		// A repeated announcement ending in 1 from a known host, or one ending in 0 from an
		// unknown host, changes nothing.
		if (known == false && fields [3] == "1") {
			// agrego
			tables.Add (data);
			if (onAddHost != null)
				onAddHost (data);
		} else if (known == true && fields [3] == "0") {
			// borro
			tables.RemoveWhere (h => h.ip [0] == data.ip [0]);
			if (onDeleteHost != null)
				onDeleteHost (data);
		}

		if (listening)
			udpClient.BeginReceive (Receive, null);
	}

	public static void StartAnnounce (string type, string name, string comment) {
		if (announcing)
			return;
		announcing = true;
		instance.StartCoroutine (instance.AnnounceC (type, name, comment));
	}

	public static void StopAnnounce () {
		announcing = false;
		instance.StartCoroutine (instance.StopAnnounceC ());
	}

	IEnumerator StopAnnounceC () {
		// Reuses the fields stored by AnnounceC, so the removal message matches the last
		// announcement sent.
		byte[] data = Encoding.UTF8.GetBytes (g_type+"|"+g_name+"|"+g_comment+"|0");
		const int total = 10;
		const float time = 0.1f;
		for (int i = 0; i < total; ++i) {
			try {
				udpClient.Send (data, data.Length, endpoint);
			} catch (System.ObjectDisposedException e) {
				break;
			} catch (System.Exception e) {
			}
			yield return new WaitForSeconds (time);
		}
	}

	IEnumerator AnnounceC (string type, string name, string comment) {
		g_name = name;
		g_type = type;
		g_comment = comment;
		byte[] data = Encoding.UTF8.GetBytes (type+"|"+name+"|"+comment+"|1");
		while (announcing) {
			try {
				udpClient.Send (data, data.Length, endpoint);
			} catch (System.ObjectDisposedException e) {
				break;
			} catch (System.Exception e) {
			}
			yield return new WaitForSeconds (0.2f);
		}
	}
}
