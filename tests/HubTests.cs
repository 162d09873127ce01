using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class HubTests
{
	static string StartAtMenu(params string[] commands)
	{
		LoadSequence.hasPlayedIntro = true;
		return Play.Start("Loader", commands);
	}

	[Fact]
	public void LaunchingAGameLoadsItsSceneOnceEvenWhenPressedTwice()
	{
		StartAtMenu("frames 1", "click MovieMakerButton", "wait 0.5");
		var log = Play.Run("click Play", "click Play", "wait 3");
		Assert.Single(Regex.Matches(log, "setting state: Launching"));
		Assert.Single(Regex.Matches(log, @"level MovieMakerMenu \(\d+\) loaded"));
	}

	[Fact]
	public void ClearSaveNeedsTwoYesAnswersThenQuits()
	{
		StartAtMenu("frames 1");
		PlayerPrefs.SetInt("beatroommate", 1);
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
		Assert.DoesNotContain("Bonus Stage Unlocked", Play.Run("click O K", "load Loader", "frames 1"));
	}
}
