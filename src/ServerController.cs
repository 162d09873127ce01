using UnityEngine;

/// <summary>
/// Starts the Seganet server that the game connects to, and reports each step on the console.
/// </summary>
public class ServerController : MonoBehaviour
{
	private const int Port = 25000;
	private const int MaxConnections = 32;
	// Must match the password Seganet connects with.
	private const string Password = "SERVER_PASSWORD";

	public ConsoleDisplay ConsoleDisplay;

	public void LaunchServer()
	{
		if (Network.peerType == NetworkPeerType.Server)
		{
			ConsoleDisplay.AddLine("SEGANET ALREADY ONLINE");
			return;
		}

		ConsoleDisplay.AddLines(new string[]
		{
			"WELCOME TO SEGANET",
			"STARTING SERVER...",
			"OPENING PORT " + Port,
		});

		Network.incomingPassword = Password;
		NetworkConnectionError error = Network.InitializeServer(MaxConnections, Port, false);

		if (error == NetworkConnectionError.NoError)
		{
			ConsoleDisplay.AddLines(new string[]
			{
				"SERVER ONLINE",
				"WAITING FOR PLAYERS...",
			}, 0.5f);
		}
		else
		{
			ConsoleDisplay.AddLine("SERVER FAILED: " + error, 0.5f);
		}
	}
}
