using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MovieMakerTests
{
	static GameObject Find(string name) { return GameObject.Find(name); }

	static string ScreenAt(Vector3 world, float dy = 0f)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "mousemove {0} {1}", p.x, p.y + dy);
	}

	// Drags the feeding tube's handle up past its reset height, then down past its activate height.
	static void PullHandle()
	{
		Play.Run(ScreenAt(Find("FoodHandle").transform.position), "mousedown left", ScreenAt(Find("PullReset").transform.position, 15f), "wait 0.5");
		Play.Run(ScreenAt(Find("PullActivate").transform.position, -25f), "wait 0.5", "mouseup left", "wait 1.5");
	}

	// Starts a scenario as the menu does, from a menu scene that registers the scenario collection.
	static MovieMakerScenario StartScenario(int index, Action<MovieMakerMenu.MovieMakerLevelResult> onComplete = null)
	{
		Play.Start("MovieMakerMenu");
		var scenario = ScenarioCollection.Instance.Scenarios[index];
		scenario.OnComplete = onComplete;
		MovieMakerMenu.LoadScenario(scenario);
		Play.Run("load MovieMakerCharacter");
		return scenario;
	}

	[Fact]
	public void FeedingTakeFromLevelSelectEndsAtTheTriggerAndScreensTheSavedMovie()
	{
		Play.Start("MovieMakerMenu", "wait 1.2", "mouse left", "wait 2.5", "click Level1", "wait 1.5");
		Assert.Equal("MovieMakerCharacter", Application.loadedLevelName);
		var platform = Find("FeedingZonePlatform").transform;
		Assert.Equal(6f, platform.position.y);

		// Food drops from the tube into the mouth (sizes 1, 2, the camera, 1, 2); full at 6, the platform comes down.
		for (int i = 0; i < 5; i++)
			PullHandle();
		Assert.InRange(UnityEngine.Object.FindObjectOfType<SonicEatingController>().CurrentFoodAmount, 6f, 8f);
		Assert.NotNull(Find("CameraPickup(Clone)"));
		Play.Run("wait 3.5");
		Assert.Equal(0f, platform.position.y, 2);

		// The camera man walks up to the belly and jumps onto it, into the floating camera (level 2 opens at once),
		// then walks off it and up onto the platform.
		var log = Play.Run("axis Vertical 1", "wait 1.3", "key Space", "wait 0.6", "axis Vertical 0");
		Assert.Contains("camera found", log);
		Assert.True(MovieMakerSaveManager.IsLevelUnlocked(2));
		log = Play.Run("axis Horizontal 1", "wait 0.5", "axis Horizontal 0", "axis Vertical 1", "wait 0.6", "axis Vertical 0", "wait 1.2");
		Assert.Contains("level MovieMakerScreening", log);

		string avi = MovieMakerGameController.MovieFilePath;
		Assert.StartsWith(Path.Combine(Play.DataDir, "UploadMedia", "MovieMaker", "Feeding Frenzy_"), Path.GetFullPath(avi));
		byte[] bytes = File.ReadAllBytes(avi);
		Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
		Assert.Equal("AVI ", System.Text.Encoding.ASCII.GetString(bytes, 8, 4));
		int frames = BitConverter.ToInt32(bytes, 48);
		Assert.InRange(frames, 12 * 10, 12 * 30);
		Assert.Equal(bytes.Length, 8 + BitConverter.ToInt32(bytes, 4));
		string ogv = MovieMakerGameController.OgvMovieFilePath;
		Assert.True(File.Exists(ogv));
		Assert.Equal("vid saved: " + Path.GetFullPath(ogv), Find("FileSavedText").GetComponent<Text>().text);
		Assert.Contains("OpenURL: file://" + Path.GetDirectoryName(Path.GetFullPath(ogv)), Play.Run("click OpenFolder"));

		Assert.Equal("Next Scene >>", Find("NextSceneText").GetComponent<Text>().text);
		Assert.Null(Find("Quote"));
		Play.Run("wait 2.1");
		Assert.NotNull(Find("Quote"));
		Assert.Equal(Path.GetFileNameWithoutExtension(ogv), Find("MovieScreen").GetComponent<Renderer>().material.mainTexture.name);
		Assert.InRange(Find("ScreeningCamera").GetComponent<Camera>().fieldOfView, 50f, 60f);

		Assert.Contains("level MovieMakerCharacter", Play.Run("click NextScene", "wait 1.6"));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<SonicBirthingController>());
		Assert.Null(MovieMakerGameController.MovieFilePath);
	}

	[Fact]
	public void FoodCountsByItsSizeAndFullFiresEvenWhenABiteGoesPastTheMaximum()
	{
		StartScenario(0);
		Play.Run("frames 1");
		var eating = UnityEngine.Object.FindObjectOfType<SonicEatingController>();
		var mouth = Find("Mouth").transform.position;
		var burger = Find("Burger");
		burger.transform.position = mouth;
		Play.Run("wait 1.3");
		Assert.Equal(2f, eating.CurrentFoodAmount);
		Assert.True(burger == null);

		// 4.5 + 2 passes 6 without landing on it (or on 5).
		eating.CurrentFoodAmount = 4.5f;
		Find("ChiliDog").GetComponent<FoodProp>().Amount = 2f;
		Find("ChiliDog").transform.position = mouth;
		Play.Run("wait 1.5");
		Assert.Equal(6.5f, eating.CurrentFoodAmount);
		Assert.True(Find("FeedingZonePlatform").transform.position.y < 5.9f);

		// The pet eats too, counts nothing, and a resettable food comes back where it started.
		var food = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("MovieMaker/TubeBurger"), new Vector3(-3f, 2f, 1f), Quaternion.identity);
		food.GetComponent<FoodProp>().AllowReset = true;
		Play.Run("wait 1");
		Assert.False(food.activeSelf);
		Play.Run("wait 1.1");
		Assert.True(food.activeSelf);
		Assert.InRange(food.transform.position.y, 1.5f, 2f);
		Assert.Equal(6.5f, eating.CurrentFoodAmount);
		// It comes back with its colliders, so it lands in the bowl and is eaten again.
		Play.Run("wait 1");
		Assert.False(food.activeSelf);
	}

	[Fact]
	public void BirthsOneBatchPerHardHitOrStompAndIgnoresSoftHitsThePlayerAndBusyTimes()
	{
		StartScenario(1);
		Play.Run("frames 1");
		var birthing = UnityEngine.Object.FindObjectOfType<SonicBirthingController>();
		var belly = Find("Belly").transform;
		var anvil = Find("Anvil").GetComponent<Rigidbody>();
		Func<int> born = () => UnityEngine.Object.FindObjectsOfType<Rigidbody>().Count(r => r.name == "Egg(Clone)" || r.name == "Hips");
		Action<Rigidbody, float> hit = (body, speed) =>
		{
			body.transform.position = belly.position;
			body.velocity = Vector3.forward * speed;
			Play.Run("frames 1");
			body.transform.position = new Vector3(3f, 1f, -3f);
			body.velocity = Vector3.zero;
			Play.Run("frames 1");
		};

		// Speed times the anvil's 15 kg must reach 150 after a step of drag; the player's body never counts.
		hit(anvil, 8f);
		hit(Find("Sonic").GetComponent<Rigidbody>(), 30f);
		Assert.Equal(4f, birthing.CurrentFoodAmount);
		hit(anvil, 12f);
		hit(anvil, 12f);
		Play.Run("wait 1.2");
		Assert.Equal(1, born());
		Assert.Equal(4f - 4f / 3f, birthing.CurrentFoodAmount, 3);

		// The camera man jumping onto the belly is a stomp: the second batch has two eggs. He walks on, off its back.
		Assert.Contains("apply good collision", Play.Run("axis Vertical 1", "wait 1.3", "key Space", "wait 1", "axis Vertical 0", "wait 2"));
		Assert.Equal(3, born());

		// The last batch is a baby with a SonicController, born without the pop-in; then nothing is left.
		hit(anvil, 12f);
		Play.Run("wait 2");
		var baby = UnityEngine.Object.FindObjectsOfType<SonicController>().Single(c => c.name == "BabySonic(Clone)");
		Assert.Equal(birthing.SpawnPos.position, baby.transform.position);
		Assert.Equal(Vector3.one, baby.transform.localScale);
		Assert.Equal(0f, birthing.CurrentFoodAmount, 3);
		hit(anvil, 12f);
		Play.Run("wait 1.5");
		Assert.Equal(4, born());
	}

	[Fact]
	public void RunningOutOfFilmEndsTheTakeUnfinishedAndTheEndTriggerLaterFinishesIt()
	{
		MovieMakerMenu.MovieMakerLevelResult result = null;
		StartScenario(1, r => result = r);
		var camera = UnityEngine.Object.FindObjectOfType<ControllerCamera>();
		camera.MaxRecordingTime = 2f;
		Play.Run("wait 1");
		Assert.Null(Find("OutOfFilm"));
		Assert.Equal(0.5f, Find("RecordingBar").transform.localScale.x, 1);

		// The film runs out; the end trigger touched during the fade ends nothing more.
		var log = Play.Run("wait 1.1");
		Find("Sonic").transform.position = Find("EndTrigger").transform.position;
		log += Play.Run("wait 0.5");
		Assert.NotNull(Find("OutOfFilm"));
		Assert.False(result.Successful);
		Assert.Equal(MovieMakerGameController.MovieFilePath, result.FilePath);
		Assert.Equal(1, log.Split('\n').Count(l => l.StartsWith("movie saved")));
		Assert.Equal(24, BitConverter.ToInt32(File.ReadAllBytes(result.FilePath), 48));
		Assert.False(MovieMakerSaveManager.IsLevelUnlocked(3));
		Assert.Contains("level MovieMakerScreening", Play.Run("wait 1"));

		// Replayed, the character reaches the end trigger in time: finished, and the next level opens.
		Play.Run("wait 2.1", "click Replay", "wait 1.6");
		Assert.Null(MovieMakerGameController.MovieFilePath);
		Find("Sonic").transform.position = Find("EndTrigger").transform.position;
		Play.Run("wait 1.2");
		Assert.True(result.Successful);
		Assert.True(MovieMakerSaveManager.IsLevelUnlocked(3));
		Assert.Equal("MovieMakerScreening", Application.loadedLevelName);
	}
}
