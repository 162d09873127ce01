// Stand-in for the Unity engine: legacy Network as real TCP on 127.0.0.1 with a one-line password handshake.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }

	public enum NetworkConnectionError
	{
		NoError = 0, ConnectionFailed = 15, TooManyConnectedPlayers = 18, InvalidPassword = 23,
		AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2
	}

	// The client sends its password as one line; the server answers OK, FULL or REFUSED and keeps the socket
	// open. Events reach the scripts on the main thread through Poll (called from Physics.Step).
	public static class Network
	{
		static readonly object gate = new object();
		static readonly Queue<KeyValuePair<string, object>> pending = new Queue<KeyValuePair<string, object>>();
		static readonly List<TcpClient> players = new List<TcpClient>();
		static volatile NetworkPeerType state;
		static TcpListener listener;
		static TcpClient client;
		static int generation, maxPlayers;

		public static string incomingPassword = "";

		public static NetworkPeerType peerType { get { return state; } }

		/// <summary>
		/// The useNat argument is ignored and the listener binds to loopback only, so only clients
		/// on this machine can join; Unity's legacy server accepts remote clients and, with useNat
		/// true, uses NAT punch-through through its facilitator.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			lock (gate)
			{
				if (state != NetworkPeerType.Disconnected)
				{
					Debug.LogError("Failed to initialize network interface: already " + state);
					return NetworkConnectionError.AlreadyConnectedToAnotherServer;
				}
				var l = new TcpListener(IPAddress.Loopback, listenPort);
				try
				{
					l.Start();
				}
				catch (SocketException)
				{
					Debug.LogError("Failed to initialize network interface. Is the listen port already in use?");
					return NetworkConnectionError.CreateSocketOrThreadFailure;
				}
				listener = l;
				maxPlayers = connections;
				state = NetworkPeerType.Server;
				pending.Enqueue(new KeyValuePair<string, object>("OnServerInitialized", null));
				int gen = generation;
				Spawn(() => Accept(l, gen));
				return NetworkConnectionError.NoError;
			}
		}

		public static NetworkConnectionError Connect(string IP, int remotePort, string password = "")
		{
			lock (gate)
			{
				if (state != NetworkPeerType.Disconnected)
				{
					return NetworkConnectionError.AlreadyConnectedToAnotherServer;
				}
				state = NetworkPeerType.Connecting;
				int gen = generation;
				Spawn(() => Join(IP == "localhost" ? "127.0.0.1" : IP, remotePort, password ?? "", gen));
				return NetworkConnectionError.NoError;
			}
		}

		/// <summary>
		/// The timeout is ignored and no OnDisconnectedFromServer message is queued; Unity waits up
		/// to that many milliseconds to send disconnect notifications and then sends
		/// OnDisconnectedFromServer.
		/// </summary>
		public static void Disconnect(int timeout = 200)
		{
			lock (gate)
			{
				generation++;
				if (listener != null)
				{
					listener.Stop();
				}
				if (client != null)
				{
					client.Close();
				}
				foreach (TcpClient p in players)
				{
					p.Close();
				}
				players.Clear();
				listener = null;
				client = null;
				state = NetworkPeerType.Disconnected;
			}
		}

		internal static void Poll()
		{
			// Frames run faster than real time, so a pending connect is waited for (within its
			// timeout) and its outcome is seen on the next frame; runs stay repeatable.
			SpinWait.SpinUntil(() => state != NetworkPeerType.Connecting, 6000);
			while (true)
			{
				KeyValuePair<string, object> e;
				lock (gate)
				{
					if (pending.Count == 0)
					{
						return;
					}
					e = pending.Dequeue();
				}
				var seen = new HashSet<GameObject>();
				foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
				{
					if (mb != null && mb.gameObject.activeInHierarchy && seen.Add(mb.gameObject))
					{
						mb.gameObject.SendMessage(e.Key, e.Value, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}

		static void Spawn(ThreadStart work) { new Thread(work) { IsBackground = true }.Start(); }

		static void Accept(TcpListener l, int gen)
		{
			try
			{
				while (true)
				{
					TcpClient c = l.AcceptTcpClient();
					Spawn(() => Serve(c, gen));
				}
			}
			catch (Exception)
			{
				// The listener was stopped.
			}
		}

		static void Serve(TcpClient c, int gen)
		{
			using (c)
			{
				try
				{
					c.ReceiveTimeout = 5000;
					NetworkStream s = c.GetStream();
					var r = new StreamReader(s, Encoding.UTF8);
					string password = r.ReadLine();
					string answer;
					lock (gate)
					{
						answer = gen != generation || password != (incomingPassword ?? "") ? "REFUSED" : players.Count >= maxPlayers ? "FULL" : "OK";
						if (answer == "OK")
						{
							// No OnPlayerConnected event is queued here, and none for
							// OnPlayerDisconnected when the player is removed below; Unity sends
							// both messages on the server.
							players.Add(c);
						}
					}
					byte[] reply = Encoding.UTF8.GetBytes(answer + "\n");
					s.Write(reply, 0, reply.Length);
					if (answer != "OK")
					{
						return;
					}
					c.ReceiveTimeout = 0;
					while (r.ReadLine() != null)
					{
					}
				}
				catch (Exception)
				{
					// The peer went away.
				}
				lock (gate)
				{
					players.Remove(c);
				}
			}
		}

		static void Join(string host, int port, string password, int gen)
		{
			var c = new TcpClient(AddressFamily.InterNetwork);
			var result = NetworkConnectionError.ConnectionFailed;
			StreamReader r = null;
			try
			{
				c.Connect(host, port);
				c.ReceiveTimeout = 5000;
				NetworkStream s = c.GetStream();
				byte[] line = Encoding.UTF8.GetBytes(password + "\n");
				s.Write(line, 0, line.Length);
				r = new StreamReader(s, Encoding.UTF8);
				string answer = r.ReadLine();
				result = answer == "OK" ? NetworkConnectionError.NoError : answer == "FULL" ? NetworkConnectionError.TooManyConnectedPlayers : NetworkConnectionError.InvalidPassword;
			}
			catch (Exception)
			{
				// Refused, unreachable or timed out: ConnectionFailed.
			}
			lock (gate)
			{
				if (gen != generation || result != NetworkConnectionError.NoError)
				{
					c.Close();
					if (gen == generation)
					{
						state = NetworkPeerType.Disconnected;
						pending.Enqueue(new KeyValuePair<string, object>("OnFailedToConnect", result));
					}
					return;
				}
				client = c;
				state = NetworkPeerType.Client;
				pending.Enqueue(new KeyValuePair<string, object>("OnConnectedToServer", null));
			}
			try
			{
				c.ReceiveTimeout = 0;
				while (r.ReadLine() != null)
				{
				}
			}
			catch (Exception)
			{
				// Closed by Disconnect or by the server.
			}
			// A connection the server closes ends here with no OnDisconnectedFromServer message,
			// which Unity would send to the client.
			lock (gate)
			{
				if (gen == generation && client == c)
				{
					client = null;
					state = NetworkPeerType.Disconnected;
				}
			}
		}
	}
}
