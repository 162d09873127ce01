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
		Assert.StartsWith("BIOS", GameObject.Find("BootTextBox").GetComponent<Text>().text);
		var log = Play.Run("wait 12");
		Assert.Contains("Next screen", log);
		Assert.NotNull(GameObject.Find("StudioScreen"));
		log = Play.Run("wait 11");
		Assert.Contains("auto advancing studio screen", log);
		Assert.NotNull(GameObject.Find("TitleScreen"));
		Assert.False(LoadSequence.hasPlayedIntro);
		Play.Run("wait 5.5", "key Space", "wait 1.5");
		Assert.NotNull(GameObject.Find("MenuScreen"));
		Assert.True(LoadSequence.hasPlayedIntro);
	}
}
