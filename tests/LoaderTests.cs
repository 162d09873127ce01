/*
 * Boots the Loader scene with the intro unplayed and times its screens: boot text, studio screen,
 * title screen, then the menu after Space. A second class serves a config file with a newer
 * version and checks the update notice text and its link.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoaderTests
{
	[Fact]
	public void BootTypesTextThenAdvancesScreensAndRemembersTheIntro()
	{
		LoadSequence.hasPlayedIntro = false;
		Play.Start("Loader", "wait 2.5");
		Assert.StartsWith("BIOS v1.0\n", GameObject.Find("BootTextBox").GetComponent<Text>().text);
		var log = Play.Run("wait 12");
		Assert.Contains("Next screen", log);
		Assert.NotNull(GameObject.Find("StudioScreen"));
		log = Play.Run("wait 11");
		Assert.Contains("auto advancing studio screen", log);
		Assert.NotNull(GameObject.Find("TitleScreen"));
		// hasPlayedIntro is still false at the title screen and becomes true only once the menu is
		// reached.
		Assert.False(LoadSequence.hasPlayedIntro);
		Play.Run("wait 5.5", "key Space", "wait 1.5");
		Assert.NotNull(GameObject.Find("MenuScreen"));
		Assert.True(LoadSequence.hasPlayedIntro);
	}
}

public class VersionNoticeTests
{
	[Fact]
	public void ServedConfigWithANewerVersionShowsTheNotice()
	{
		Play.StartServices();
		System.IO.File.WriteAllText(Play.ConfigPath, "{\"latestVersion\": \"2.0\", \"updateDescription\": \"Version 2 is out\", \"updateUrl\": \"http://update.example/\"}");
		LoadSequence.hasPlayedIntro = false;
		Play.Start("Loader", "wait 1");
		Assert.Equal("Version 2 is out", GameObject.Find("VersionUpdateText").GetComponent<Text>().text);
		Assert.Contains("OpenURL: http://update.example/", Play.Run("click UpdateLink"));
	}
}
