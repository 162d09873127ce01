/*
 * Plays the Customizer scene through scripted commands (waits, clicks, scene loads, frame steps)
 * and checks what the game leaves behind: joint scales and color after a reload, screenshot files
 * on disk, and the Seganet upload both offline and online. Play.Start begins a run, Play.Run
 * continues it in the same session, and both return a log for assertions to search. The connected
 * test starts a server in a second application domain and shuts it down in finally, even when an
 * assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CustomizerTests
{
	/// <summary>
	/// These steps reach the customizer screen, and StartCustomizer appends each test's own steps
	/// after them.
	/// </summary>
	static readonly string[] ToCustomizer = { "wait 1", "click Start", "wait 4" };

	static string StartCustomizer(params string[] then)
	{
		return Play.Start("Customizer", ToCustomizer.Concat(then).ToArray());
	}

	[Fact]
	public void ShuffledShapeIsSavedAndComesBackWhenTheSceneReloads()
	{
		StartCustomizer("click Shuffle", "click ShuffleHead", "click ShuffleFeet", "click ShuffleColor", "wait 3", "click SaveSonic");
		var shaper = Object.FindObjectOfType<ShuffleJointSize>();
		// The arrays are copied so the expected values stay as they were before the reload.
		var joints = (float[])shaper.jointTargetScale.Clone();
		var feet = (float[])shaper.feetJointsTargetScale.Clone();
		float head = shaper.headJointTargetScale;
		// Every target must have moved away from 1, or the reload check could pass on default
		// scales.
		Assert.True(joints.Concat(feet).All(s => s != 1f) && head != 1f);
		Assert.Equal(joints[0], shaper.joints[0].localScale.x, 2);
		var color = shaper.sonicTargetColor;

		// The reload rebuilds the scene, so matching scales afterwards show that they came from
		// what SaveSonic stored.
		Play.Run("load Customizer", "wait 3");
		shaper = Object.FindObjectOfType<ShuffleJointSize>();
		for (int i = 0; i < joints.Length; i++)
			Assert.Equal(joints[i], shaper.joints[i].localScale.x, 2);
		for (int i = 0; i < feet.Length; i++)
			Assert.Equal(feet[i], shaper.feetJoints[i].localScale.x, 2);
		Assert.Equal(head, shaper.headJoint.localScale.x, 2);
		Assert.Equal(color.g, shaper.GetSonicColor().g, 2);
	}

	[Fact]
	public void ScreenshotsArePngsNamedAfterTheCharacterWithAMillisecondStamp()
	{
		StartCustomizer("click ScreenshotMode", "wait 1", "click TakeScreenshot", "wait 0.5");
		// The sleep makes sure the second shot gets a different millisecond stamp, so two files
		// are written rather than one.
		System.Threading.Thread.Sleep(5);
		Play.Run("click TakeScreenshot", "wait 0.5");
		string name = Object.FindObjectOfType<CreateNewName>().currentName;
		Assert.Matches("^[A-Z0-9]{5}$", name);
		var files = Directory.GetFiles(Path.Combine(Play.DataDir, "UploadMedia", "MakeMySonic"));
		Assert.Equal(2, files.Length);
		foreach (var f in files)
		{
			// The name needs a 17-digit stamp, and the first four bytes must be the PNG signature.
			Assert.Matches("^" + name + "_\\d{17}\\.png$", Path.GetFileName(f));
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(f).Take(4).ToArray());
		}
		Assert.NotNull(GameObject.Find("LastScreenshot"));
		Assert.Contains("message box: Enter message", Play.Run("click UploadScreenshot"));
	}

	[Fact]
	public void UploadOfflineGlitchesAndSavesNothing()
	{
		// Any earlier connection is dropped so that Upload takes the offline path.
		Network.Disconnect();
		StartCustomizer("click ScreenshotMode", "wait 1", "click Upload", "frames 2");
		Assert.NotNull(GameObject.Find("ErrorGlitch"));
		Assert.Null(GameObject.Find("UI"));
		Play.Run("wait 3");
		Assert.Null(GameObject.Find("ErrorGlitch"));
		Assert.NotNull(GameObject.Find("ScreenshotButtons"));
		Assert.Null(SecretDataTracker.GetCharacter());
	}

	// A scene holding its own Seganet object brings one more on each load: it gives way to the one kept.
	[Fact]
	public void ASceneCopyOfSeganetGivesWayToTheKeptOne()
	{
		Play.Start("Customizer", "frames 1");
		var kept = Seganet.Instance;
		Object.Instantiate(Resources.Load<Seganet>("Seganet"));
		Play.Run("frames 1");
		// Assert.Single fails if the extra copy survived the frame, and Assert.Same checks that
		// the survivor is the original instance.
		Assert.Same(kept, Assert.Single(Object.FindObjectsOfType<Seganet>()));
	}

	// The Seganet server is a program of its own: here it runs in a second application domain with its own engine.
	[Fact]
	public void UploadWhenConnectedSavesTheCharacterAndSpins()
	{
		Network.Disconnect();
		// The test domain's setup is reused so the server domain loads the same assemblies.
		var server = AppDomain.CreateDomain("SeganetServer", null, AppDomain.CurrentDomain.SetupInformation);
		try
		{
			server.DoCallBack(ServerUp);
			StartCustomizer("click ScreenshotMode", "wait 1");
			Assert.True(Seganet.Instance.isConnectedToSeganet);
			Play.Run("click Upload", "frames 2");
			Assert.Null(GameObject.Find("ErrorGlitch"));
			Assert.NotNull(GameObject.Find("SeganetMenu"));
			Assert.Equal(Object.FindObjectOfType<CreateNewName>().currentName, SecretDataTracker.GetCharacter());
			Assert.True(PlayerPrefs.HasKey("colorr"));
			Play.Run("wait 14");
			Assert.NotNull(GameObject.Find("SeganetOK"));
			Play.Run("click UploadOK", "frames 2");
			Assert.NotNull(GameObject.Find("ScreenshotButtons"));
		}
		finally
		{
			// The client disconnects first, then the server in its own domain, and then the domain
			// is unloaded.
			Network.Disconnect();
			server.DoCallBack(ServerDown);
			AppDomain.Unload(server);
		}
	}

	static void ServerUp()
	{
		Network.incomingPassword = "SERVER_PASSWORD";
		// The server takes up to 4 connections on port 25000, without NAT.
		Network.InitializeServer(4, 25000, false);
	}

	static void ServerDown()
	{
		Network.Disconnect();
	}
}
