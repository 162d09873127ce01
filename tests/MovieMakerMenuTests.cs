/*
 * Drives the MovieMakerMenu scene. During the intro the canvas is not interactable; after it, each
 * level button's title and interactable state follow save progress, with locked levels titled ???.
 * Clicking an unlocked level loads MovieMakerCharacter and records the chosen scenario in
 * MovieMakerMenu.NextScenario. The wrap-party class checks the guestbook link, first with the
 * built-in URL and then with one read from a config served before the Loader starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MovieMakerMenuTests
{
	/// <summary>
	/// Level buttons are found by object name, and Title reads the Text on each button's Title
	/// child.
	/// </summary>
	static Button Level(string name) { return GameObject.Find(name).GetComponent<Button>(); }

	static string Title(string name) { return GameObject.Find(name + "/Title").GetComponent<Text>().text; }

	[Fact]
	public void IntroThenLockedLevelStaysAndUnlockedLevelLaunches()
	{
		// This click comes at 0.5 s, while the intro still holds the menu.
		Play.Start("MovieMakerMenu", "wait 0.5", "click Level1");
		var ui = GameObject.Find("Canvas").GetComponent<CanvasGroup>();
		Assert.False(ui.interactable);
		// The early click did nothing; a click after 1 s ends the hold.
		Assert.DoesNotContain("MovieMakerCharacter", Play.Run("wait 0.7", "mouse left", "wait 2.5"));
		Assert.True(ui.interactable);
		Assert.Equal(1f, ui.alpha);

		Assert.True(Level("Level1").interactable);
		Assert.Equal("Feeding Frenzy", Title("Level1"));
		Assert.False(Level("Level2").interactable);
		Assert.Equal("???", Title("Level2"));
		Assert.False(Level("DLCRoommate").interactable);
		Assert.Equal("???", Title("DLCRoommate"));

		var log = Play.Run("click Level2", "wait 1.5");
		Assert.DoesNotContain("MovieMakerCharacter", log);
		log = Play.Run("click Level1", "wait 1.5");
		Assert.Contains("MovieMakerCharacter", log);
		Assert.Equal("MMScenarioFeeding", MovieMakerMenu.NextScenario.SceneToLoad);
	}

	[Fact]
	public void ClearKeepsLevelOneAndTheBonusWhileUnlockAllOpensEveryLevel()
	{
		// The test waits out the intro without clicking, then unlocks every level.
		Play.Start("MovieMakerMenu", "wait 5.5", "click UnlockAllLevels");
		Assert.True(Level("Level3").interactable);
		Assert.Equal("Love Is In The Air", Title("Level3"));
		// Beating the room story unlocks the bonus level, which then survives ClearSaveData.
		PlayerPrefs.SetInt("beatroommate", 1);
		Play.Run("click ClearSaveData");
		Assert.True(Level("Level1").interactable);
		Assert.False(Level("Level3").interactable);
		Assert.Equal("???", Title("Level3"));
		Assert.True(Level("DLCRoommate").interactable);
		Assert.Equal("Roommate Secret", Title("DLCRoommate"));

		// The bonus scenario loads its own scene first.
		Assert.Contains("MMScenarioSecret", Play.Run("click DLCRoommate", "wait 1.5"));

		// A bonus unlocked in the save with no scenario in the collection stays "???"; the menu still sets up.
		var bonus = ScenarioCollection.Instance.DLCScenarios;
		// ScenarioCollection.Instance is shared, so the finally restores the original bonus list
		// even if an assertion fails.
		ScenarioCollection.Instance.DLCScenarios = new MovieMakerScenario[0];
		try
		{
			Play.Run("load MovieMakerMenu", "wait 5.5");
			Assert.Equal("???", Title("DLCRoommate"));
			Assert.True(Level("Level1").interactable);
		}
		finally
		{
			ScenarioCollection.Instance.DLCScenarios = bonus;
		}
	}
}

public class WrapPartyTests
{
	[Fact]
	public void GuestbookOpensTheConfiguredUrlElseTheBuiltInOneAndBackLoadsTheMenu()
	{
		Play.Start("MovieMakerWrapParty", "wait 1.5");
		Assert.Null(GameObject.Find("Guestbook"));
		var log = Play.Run("wait 1", "click Guestbook", "click Back", "wait 2");
		Assert.Contains("OpenURL: http://www.freegb.net/gbook/chaogarden/", log);
		Assert.Contains("level MovieMakerMenu", log);

		// The config is written before a fresh Loader boot so the Loader reads wrapPartyUrl, which
		// the wrap party then opens.
		Play.StartServices();
		System.IO.File.WriteAllText(Play.ConfigPath, "{\"latestVersion\": \"1.0\", \"wrapPartyUrl\": \"http://guestbook.example/party\"}");
		LoadSequence.hasPlayedIntro = false;
		Play.Start("Loader", "wait 1");
		Assert.Contains("OpenURL: http://guestbook.example/party", Play.Run("load MovieMakerWrapParty", "wait 2.5", "click Guestbook"));
	}
}
