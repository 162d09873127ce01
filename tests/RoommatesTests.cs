using System.Linq;
using UnityEngine;
using Xunit;

public class RoommatesTests
{
	// Boots the room (no headset) and gazes at START until the story has begun.
	static gamescript Begin()
	{
		Play.Start("Roommates", "wait 0.5", "look START 2.5", "wait 3");
		return Object.FindObjectOfType<gamescript>();
	}

	[Fact]
	public void BootChoosesMonitorThenStartEntersActZeroAndTheThumbsUpBringsTheFirstMessage()
	{
		Play.Start("Roommates", "key 1", "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("UnitySelectMonitor", -1));
		var game = Object.FindObjectOfType<gamescript>();
		Assert.Equal("Monoculus", Camera.main.name);
		Assert.Same(game.cam, Camera.main.GetComponent<Roomate_Camera>());
		Assert.Null(GameObject.Find("OVRCameraController"));
		Assert.False(game.m_sonic.gameObject.activeSelf);

		Play.Run("look START 2.5", "wait 3");
		Assert.True(game.m_sonic.gameObject.activeSelf);
		Assert.True(game.m_sonic.canStare && game.footSteps.enabled && game.fingerTap.enabled);
		Assert.True(game.tvAudio.isPlaying);
		Assert.Null(GameObject.Find("TitleMusic"));
		Assert.Equal(new Vector3(0, 1.2f, 0), Camera.main.transform.position);
		Assert.Null(GameObject.Find("first"));

		Play.Run("look SonicHead 2", "wait 1.5");
		Assert.True(game.m_sonic.gaveThumbsup);
		Assert.NotNull(GameObject.Find("first"));
		var phone = Object.FindObjectOfType<Roommate_Phone>();
		Assert.True(phone.yes.renderer.enabled && phone.no.renderer.enabled);
		Assert.False(phone.next.renderer.enabled);
		Assert.False(game.m_sonic.headLookObject.collider.enabled);
	}

	[Fact]
	public void GazeAtExitFadesAndLoadsTheLoader()
	{
		var log = Play.Start("Roommates", "wait 1.2", "look EXIT 1");
		Assert.DoesNotContain("level Loader", log);
		Assert.Contains("level Loader (0) loaded", Play.Run("look EXIT 1", "wait 1"));
	}

	[Fact]
	public void TitleBarDrainsFasterThanItFills()
	{
		// One second of fill is undone by half a second away, so the next second starts from nothing.
		var log = Play.Start("Roommates", "wait 1.2", "look EXIT 1.4", "look TitleLogo 0.5", "look EXIT 1.4");
		Assert.DoesNotContain("level Loader", log);
		Assert.InRange(Object.FindObjectOfType<gamescript>().exitLookObjectT.renderer.sharedMaterial.GetFloat("_Amount"), 0.6f, 0.99f);
	}

	[Fact]
	public void FinalButtonPushedWithTheMouseSetsBeatRoommateAndLoadsLoader()
	{
		var game = Begin();
		var finger = game.theVoid.finger;
		// The void's last room, as act 9 and the camera's pass through the second TV show it.
		game.theVoid.gameObject.SetActive(true);
		game.theVoid.endTvRoom.SetActive(true);
		// Before the camera reaches the button the mouse does not move the finger.
		Play.Run("axis Mouse Y -10", "wait 0.5", "axis Mouse Y 0");
		Assert.Equal(0.6f, finger.transform.localPosition.y, 3);

		finger.Goal();
		var log = Play.Run("axis Mouse Y -10", "wait 1");
		Assert.True(finger.transform.localPosition.y < 0.417f && finger.clickIn.isPlaying);
		Assert.DoesNotContain("level Loader", log);
		Assert.Equal(0, PlayerPrefs.GetInt("beatroommate"));
		log = Play.Run("axis Mouse Y 10", "wait 0.5", "axis Mouse Y 0");
		Assert.Contains("level Loader (0) loaded", log);
		Assert.Equal(1, PlayerPrefs.GetInt("beatroommate"));
	}

	[Fact]
	public void FootTickleSpinsSonicAndHisEyelidShowsAgainWhenHeSits()
	{
		var sonic = Begin().m_sonic;
		sonic.footMode = true;
		for (int i = 0; i < 50; i++)
		{
			sonic.Tickle();
			Play.Run("frames 1");
		}
		Assert.True(sonic.spinMode && !sonic.eyelid.enabled);
		Play.Run("wait 1.5");
		Assert.True(!sonic.spinMode && sonic.eyelid.enabled);
	}

	[Fact]
	public void RemoteThrownAtTheTvPlaysTheSecretClipFor13Seconds()
	{
		Begin();
		var video = Object.FindObjectOfType<PlayVideo>();
		var log = Play.Run("look Remote 1", "mousedown 0", "look polySurface5 1", "mouseup 0");
		Assert.Contains("cool", log);
		Assert.Same(video.secret, video.renderer.sharedMaterial.GetTexture("_node_8550"));
		Assert.True(video.secret.isPlaying);
		Play.Run("wait 11.5");
		Assert.Same(video.secret, video.renderer.sharedMaterial.GetTexture("_node_8550"));
		Play.Run("wait 1.5");
		Assert.Same(video.baseT, video.renderer.sharedMaterial.GetTexture("_node_8550"));
		Assert.Same(video.secretAudio, video.tv.clip);
	}

	[Fact]
	public void SnakeSteeredIntoTheWallShowsTheScoreInArcaneText()
	{
		Begin();
		var snake = Object.FindObjectOfType<Roommates_Snake>();
		Assert.False(snake.text.gameObject.activeSelf);
		Play.Run("look SnakeDown 1", "mousedown 0", "wait 0.5", "mouseup 0", "wait 0.2");
		Assert.False(snake.content.gameObject.activeSelf);
		Assert.Equal("Game over! \nYour score: \n0", snake.text.text);
		Assert.Equal(20, snake.text.textObjects.Count);
		Assert.True(snake.text.textObjects.All(o => o.gameObject.GetComponent<Renderer>().enabled && o.mesh.bounds.size.y > 0));
		// A new direction after the game over starts a new game.
		Play.Run("look SnakeUp 1", "mousedown 0", "wait 0.5", "mouseup 0");
		Assert.True(snake.content.gameObject.activeSelf);
		Assert.False(snake.text.gameObject.activeSelf);
	}

	[Fact]
	public void EscapeMustBeHeldAndShortTapsDoNotAddUp()
	{
		var log = Play.Start("Roommates", "wait 0.5");
		for (int i = 0; i < 8; i++)
			log += Play.Run("key Escape", "wait 0.1");
		Assert.DoesNotContain("level Loader", log);
		Assert.Contains("level Loader (0) loaded", Play.Run("hold Escape 0.2"));
	}

	[Fact]
	public void LookTimeForgivesShortMissesAndDecayFollowsAtOnePerSecond()
	{
		Play.Start("Roommates", "wait 0.5");
		var look = GameObject.Find("TitleLogo").AddComponent<Roommate_LookObject>();
		Play.Run("frames 1");
		for (int i = 0; i < 90; i++)
		{
			look.Hit(new RaycastHit());
			Play.Run("frames 1");
		}
		Assert.Equal(1.5f, look.GetLookTime(), 2);
		Assert.Equal(1f, look.GetLookTimeDecay());
		// Decay waits 0.04 s (two frames) after the last hit; look time survives a miss of 16 frames.
		Play.Run("frames 2");
		Assert.Equal(1f, look.GetLookTimeDecay());
		Play.Run("frames 14");
		Assert.Equal(1.5f, look.GetLookTime(), 2);
		Assert.Equal(1f - 14 / 60f, look.GetLookTimeDecay(), 2);
		look.Hit(new RaycastHit());
		Play.Run("frames 1");
		Assert.Equal(1.5f + 1 / 60f, look.GetLookTime(), 2);
		Play.Run("frames 19");
		Assert.Equal(0f, look.GetLookTime());
		look.enble = false;
		look.Hit(new RaycastHit());
		Play.Run("frames 1");
		Assert.Equal(0f, look.GetLookTimeDecay());
		Assert.False(look.IsLooking());
	}

	[Fact]
	public void PhoneButtonUnlocksAfterASecondOfGazeOnlyWhileShown()
	{
		var game = Begin();
		Play.Run("look SonicHead 2", "wait 1.5");
		var phone = Object.FindObjectOfType<Roommate_Phone>();
		// Looking away for more than 0.3 s restarts the count.
		Play.Run("look No 0.8", "look Remote 0.5", "look No 0.6");
		Assert.False(phone.no.unlocked);
		Assert.NotNull(GameObject.Find("first"));
		// The hidden next button ignores gaze: gazing at it (it sits on no's spot) unlocks no, not next.
		Play.Run("look Next 0.8", "frames 1");
		Assert.False(phone.next.unlocked);
		// No took the answer (the phone then locks its buttons again for the next message).
		Assert.NotNull(GameObject.Find("igotu"));
		Assert.Null(GameObject.Find("donotbelieve"));
		Assert.True(phone.no.disabled && !phone.no.unlocked);
	}
}
