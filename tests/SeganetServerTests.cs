/*
 * Covers the SeganetServer login scene: a wrong login is refused, and a correct login starts a
 * Network server that a game running in a second AppDomain connects to as a client. It also checks
 * the MD5 helpers behind the login check. The static credential hashes and the process-wide
 * Network peer are shared state, so the tests reset Network first and restore the hashes and
 * disconnect in finally.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SeganetServerTests
{
	[Fact]
	public void WrongLoginIsRefusedWithShakeFadeAndReset()
	{
		// Resets the peer first, so the final check on peerType does not depend on what an earlier
		// test left behind.
		Network.Disconnect();
		Play.Start("SeganetServer", "wait 0.5", "type UserName guest", "type Password letmein", "click LoginButton");
		Assert.True(GameObject.Find("DeselectSound").GetComponent<AudioSource>().isPlaying);
		Assert.NotNull(GameObject.Find("Main Camera").GetComponent<iTween>());
		Assert.NotNull(GameObject.Find("CameraFade"));
		var x = GameObject.Find("X");
		// The X mark starts at y 4 and drops below 0 within one second.
		Assert.Equal(new Vector3(0f, 4f, 0f), x.transform.position);
		Assert.Equal("", GameObject.Find("UserName").GetComponent<InputField>().text);
		Assert.Equal("", GameObject.Find("Password").GetComponent<InputField>().text);
		Play.Run("wait 1");
		Assert.True(x.transform.position.y < 0f);
		Assert.NotNull(GameObject.Find("Login"));
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		Assert.True(GameObject.Find("Background").GetComponent<BackgroundController>().isDay);
	}

	[Fact]
	public void TestPairLaunchesTheServerAndAGameSideSeganetConnects()
	{
		// The hashes are static, so they are saved here and restored in finally before other tests
		// run.
		string user = LoginController.correctUsernameHash;
		string[] passwords = LoginController.correctPasswordHashes;
		Network.Disconnect();
		AppDomain game = null;
		try
		{
			LoginController.correctUsernameHash = CryptoUtil.GetMd5Hash("Tester");
			// Two password hashes are accepted. The typed "SESAME" is lowercased before hashing,
			// so it matches the second one.
			LoginController.correctPasswordHashes = new[] { CryptoUtil.GetMd5Hash("other"), CryptoUtil.GetMd5Hash("sesame") };
			// Loud mode: pick the server type that shows the checkbox, tick it, then log in; the password is lowercased.
			Play.Start("SeganetServer", "wait 0.5", "click ServerType5", "frames 1", "click LoudServerCheckbox",
				"type UserName Tester", "type Password SESAME", "click LoginButton");
			Assert.Null(GameObject.Find("Login"));
			Assert.Equal(NetworkPeerType.Server, Network.peerType);
			Assert.True(GameObject.Find("LoudMusic").GetComponent<AudioSource>().isPlaying);
			Assert.Equal(0.85f, GameObject.Find("LoudMusic").GetComponent<AudioDistortionFilter>().distortionLevel);
			// 3.5 s lets all three console lines print, and by then the sky light is off and the
			// camera holder has moved down to -1.
			Play.Run("wait 3.5");
			Assert.Equal("OPENING PORT 25000\nSERVER ONLINE\nWAITING FOR PLAYERS...\n", GameObject.Find("ConsoleText").GetComponent<Text>().text);
			Assert.Equal(0f, GameObject.Find("SkyLight").GetComponent<Light>().intensity);
			Assert.Equal(-1f, GameObject.Find("CamHolder").transform.position.y);

			// The game runs as a separate peer: its own engine and Network in a second application domain
			// (its config fetch goes to the local services).
			Play.StartServices();
			// The second domain has its own static engine and Network state, so it can act as a
			// separate peer alongside the server in this domain.
			game = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
			game.DoCallBack(GameSide.StartHub);
			// Results come back as AppDomain data, because objects in that domain are not
			// reachable from here.
			Assert.Equal("Client", game.GetData("peer"));
			Assert.Equal(true, game.GetData("icon"));
		}
		finally
		{
			LoginController.correctUsernameHash = user;
			LoginController.correctPasswordHashes = passwords;
			if (game != null)
			{
				// The client is disconnected before the domain is unloaded. The server in this
				// domain is then disconnected as well.
				game.DoCallBack(GameSide.Stop);
				AppDomain.Unload(game);
			}
			Network.Disconnect();
		}
	}

	static class GameSide
	{
		public static void StartHub()
		{
			// Skipping the intro lets the Loader reach the point where it connects within one
			// second.
			LoadSequence.hasPlayedIntro = true;
			Play.Start("Loader", "wait 1");
			// The connect runs on its own thread in real time; frames run much faster.
			for (int i = 0; i < 300 && Network.peerType == NetworkPeerType.Connecting; i++)
				System.Threading.Thread.Sleep(10);
			// One more frame lets the connected icon catch up with the new peer state.
			Play.Run("frames 1");
			AppDomain.CurrentDomain.SetData("peer", Network.peerType.ToString());
			AppDomain.CurrentDomain.SetData("icon", GameObject.Find("ConnectedIcon") != null);
		}

		public static void Stop()
		{
			Network.Disconnect();
		}
	}

	[Fact]
	public void Md5CheckIgnoresTheHashCaseButNotTheInput()
	{
		string hash = CryptoUtil.GetMd5Hash("abc");
		// The hash is 32 lowercase hex digits.
		Assert.Matches("^[0-9a-f]{32}$", hash);
		// Verification ignores the case of the stored hash but not of the input, so "ABC" does not
		// verify against the hash of "abc".
		Assert.True(CryptoUtil.VerifyMd5Hash("abc", hash.ToUpperInvariant()));
		Assert.False(CryptoUtil.VerifyMd5Hash("ABC", hash));
		Assert.False(CryptoUtil.VerifyMd5Hash("abc", CryptoUtil.GetMd5Hash("abd")));
	}
}
