/*
 * Starts the Loader scene with the intro marked as played, so runs begin at the main menu. The
 * tests then check menu behavior through logs and PlayerPrefs: a game launches once even when Play
 * is pressed twice, the Oculus button stays locked without a headset, clearing the save needs two
 * yes answers, and the bonus message shows only once.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class HubTests
{
	static string StartAtMenu(params string[] commands)
	{
		// This static flag outlives scene loads, and setting it skips the boot sequence.
		LoadSequence.hasPlayedIntro = true;
		return Play.Start("Loader", commands);
	}

	[Fact]
	public void LaunchingAGameLoadsItsSceneOnceEvenWhenPressedTwice()
	{
		// The main menu eases in from nothing.
		StartAtMenu("frames 1");
		var menu = GameObject.Find("MainMenu").transform;
		Assert.InRange(menu.localScale.x, 0f, 0.2f);
		Play.Run("wait 1.5", "click MovieMakerButton", "wait 0.5");
		Assert.Equal(1f, menu.localScale.x, 3);
		var log = Play.Run("click Play", "click Play", "wait 3");
		// The log must hold exactly one launch and one scene load despite the doubled click.
		Assert.Single(Regex.Matches(log, "setting state: Launching"));
		Assert.Single(Regex.Matches(log, @"level MovieMakerMenu \(\d+\) loaded"));
	}

	[Fact]
	public void WithoutAHeadsetTheOculusPlayButtonIsLockedAndTheRoomStoryStartsWithoutIt()
	{
		StartAtMenu("frames 1", "click RoommatesButton", "wait 0.5");
		Assert.False(GameObject.Find("OculusConnected").GetComponent<UnityEngine.UI.Text>().enabled);
		Assert.True(GameObject.Find("OculusNotConnected").GetComponent<UnityEngine.UI.Text>().enabled);
		Assert.DoesNotContain("Launching", Play.Run("click OculusPlay", "frames 1"));
		Assert.Contains("level Roommates", Play.Run("click PlayWithoutHeadset", "wait 2"));
	}

	[Fact]
	public void ClearSaveNeedsTwoYesAnswersThenQuits()
	{
		StartAtMenu("frames 1");
		PlayerPrefs.SetInt("beatroommate", 1);
		// Each D asks to clear the save, and answering N O at either question keeps it.
		Play.Run("key D", "click N O", "key D", "click Y E S", "click N O");
		Assert.Equal(1, PlayerPrefs.GetInt("beatroommate", 0));
		Assert.False(MessageBoxManager.Instance.IsShowingMessage());
		var log = Play.Run("key D", "key D", "click Y E S", "click Y E S");
		Assert.Single(Regex.Matches(log, "Clear all save data"));
		Assert.False(PlayerPrefs.HasKey("beatroommate"));
		Assert.Contains("Application.Quit", Play.Run("click O K", "frames 1"));
	}

	[Fact]
	public void BonusMessageShowsOnceAfterTheRoomStoryIsBeaten()
	{
		Assert.DoesNotContain("Bonus Stage Unlocked", StartAtMenu("frames 1"));
		PlayerPrefs.SetInt("beatroommate", 1);
		Assert.Contains("Bonus Stage Unlocked", Play.Run("load Loader", "frames 1"));
		// Once O K dismisses the message, reloading the Loader does not show it again.
		Assert.DoesNotContain("Bonus Stage Unlocked", Play.Run("click O K", "load Loader", "frames 1"));
	}
}
