/*
 * Runs the level select menu: an intro camera pull-out, a UI fade-in, button lock states and
 * titles from save data, and scenario starts. Starting a scenario stores it in NextScenario,
 * blocks input, fades the screen to white while lowering menu audio, then loads a scene when the
 * fade ends.
 */
using System;

using UnityEngine;

public class MovieMakerMenu : MonoBehaviour
{
	public static MovieMakerScenario NextScenario { get; private set; }

	private MovieMakerScenario[] Scenarios;

	public MovieMakerLevelButton[] Buttons;
	public AudioClip LevelStartClip;

	public MovieMakerLevelButton[] DLCButtons;

	private static Action<MovieMakerLevelResult> ProceedCallback;

	private bool _isLoading = false;

	public Animator cameraAnimator;
	public AudioSource sonicTeamSound;

	public CanvasGroup UICanvasGroup;
	public TorvaBexEasing.EaseType UIEaseType;

	public AudioSource AmbientAudioSource;

	private void Awake()
	{
		Screen.lockCursor = false;
		AmbientAudioSource.Play();
		Scenarios = ScenarioCollection.Instance.Scenarios;

		// Level 1 is unlocked on every menu load, so a fresh save has a playable level.
		MovieMakerSaveManager.SetLevelUnlocked(1, true);

		SetButtonStates();

		StartCoroutine(IntroCutscene());
	}

	System.Collections.IEnumerator IntroCutscene()
	{
		UICanvasGroup.alpha = 0f;
		UICanvasGroup.interactable = false;

		cameraAnimator.Play("PullCamOut");
		cameraAnimator.speed = 0f;
		yield return new WaitForEndOfFrame();

		sonicTeamSound.Play();

		var timer = 0f;

		var animSpeed = 0.75f;

		yield return null;

		// Holds the frozen first frame for 3.5 s; a click after the first second sets timer to 5,
		// ending the wait.
		while (timer < 3.5f)
		{
			timer += Time.deltaTime;
			if (timer > 1f && Input.GetMouseButtonDown(0))
			{
				timer = 5f;
			}
			yield return null;
		}

		cameraAnimator.speed = animSpeed;

		var source = GetComponent<AudioSource>();
		if (source != null)
		{
			source.Play();
		}

		// Holding the mouse plays the pull-out at speed 8 until the animator leaves that state.
		while (cameraAnimator.GetCurrentAnimatorStateInfo(0).IsName("PullCamOut"))
		{
			if (Input.GetMouseButton(0))
			{
				cameraAnimator.speed = 8f;
			}
			else
			{
				cameraAnimator.speed = animSpeed;
			}
			yield return null;
		}

		// The UI fades in over 0.5 s and becomes interactive only once the fade completes.
		TorvaBexEasing.RunEase(
			this,
			0f,
			1f,
			0.5f,
			UIEaseType,
			value => 
			{
				UICanvasGroup.alpha = value;
			},
			() =>
			{
				UICanvasGroup.interactable = true;
			});
	}

	public void LoadInstructions()
	{
		Application.LoadLevel("HowToPlayMM");
	}

	private void SetButtonStates()
	{
		foreach (var levelButton in Buttons)
		{
			var unlocked = IsLevelUnlocked(levelButton.LevelNumber);
			levelButton.SetUnlocked(unlocked);
			levelButton.ClickedAction = LevelButtonPressed;

			// Level numbers are 1-based, so level 1 reads Scenarios[0]; a number beyond the array
			// throws.
			var scenario = Scenarios[levelButton.LevelNumber - 1];
			levelButton.Title = unlocked ? scenario.Name : "???";
		}

		foreach (var levelButton in DLCButtons)
		{
			var unlocked = IsDLCUnlocked(levelButton.DlcIdentifier);
			levelButton.SetUnlocked(unlocked);
			levelButton.GeneralClickedAction = DLCLevelButtonPressed;

			var scenario = ScenarioCollection.Instance.GetDLCScenario(levelButton.DlcIdentifier);
			// Locked buttons, and DLC ids with no scenario, show ??? instead of a name.
			levelButton.Title = unlocked && scenario != null ? scenario.Name : "???";
		}
	}

	private static bool IsLevelUnlocked(int levelNumber)
	{
		return MovieMakerSaveManager.IsLevelUnlocked(levelNumber);
	}

	private static bool IsDLCUnlocked(string dlcName)
	{
		return MovieMakerSaveManager.IsDLCUnlocked(dlcName);
	}

	void Update()
	{
		
		// Escape is ignored in the first 0.25 s after load and once a level is loading.
		if (!_isLoading && Input.GetKeyDown(KeyCode.Escape) && Time.timeSinceLevelLoad >= 0.25f)
		{
			ExitMenu();
		}
	}

	public void DLCLevelButtonPressed(MovieMakerLevelButton button)
	{
		DLCLevelButtonPressed(button.DlcIdentifier);
	}

	public void DLCLevelButtonPressed(string dlcName)
	{
		if (!_isLoading && IsDLCUnlocked(dlcName))
		{
			var scenario = ScenarioCollection.Instance.GetDLCScenario(dlcName);
			if (scenario == null)
			{
				// An unlocked id missing from the collection logs an error and starts nothing.
				Debug.LogError("could not find dlc scenario: " + dlcName);
				return;
			}

			StartLevel(scenario);
		}
	}

	public void LevelButtonPressed(int levelNumber)
	{
		if (!_isLoading && IsLevelUnlocked(levelNumber))
		{
			StartLevel(levelNumber);
		}
	}

	private void StartLevel(int levelNumber)
	{
		var scenario = Scenarios[levelNumber - 1];

		// Built-in levels unlock the cursor on completion; DLC scenarios get no such callback
		// here.
		scenario.OnComplete = result =>
							  {
								  Screen.lockCursor = false;
							  };
		StartLevel(scenario);
	}

	private void StartLevel(MovieMakerScenario scenario)
	{
		if (LevelStartClip != null)
		{
			AudioClipUtil.PlayClip(LevelStartClip);
		}

		NextScenario = scenario;
		// This flag is never reset in this class, so after one start further presses and Escape do
		// nothing.
		_isLoading = true;
		StartLevelTransition(() => LoadScenario(scenario));
	}

	public static void LoadScenario(MovieMakerScenario scenario)
	{
		NextScenario = scenario;

		// With ReverseSceneLoadOrder the scenario's scene loads directly; otherwise
		// MovieMakerCharacter loads first.
		if (scenario.ReverseSceneLoadOrder)
		{
			Application.LoadLevel(scenario.SceneToLoad);
		}
		else
		{
			Application.LoadLevel("MovieMakerCharacter");
		}
	}

	private void StartLevelTransition(Action onComplete)
	{
		var length = 1f;
		CameraFade.StartAlphaFade(Color.white, false, length, 0f, onComplete);

		var source = GetComponent<AudioSource>();
		if (source != null)
		{
			// Volume eases to 0 over 0.5 s, half of the 1 s screen fade.
			TorvaBexEasing.EaseVolumeTo(
				source,
				0,
				length * 0.5f,
				TorvaBexEasing.EaseType.EaseInCubic);
		}
	}

	public void ClearSaveData()
	{
		// Clears data for as many levels as there are buttons, then re-unlocks level 1 and
		// refreshes the buttons.
		MovieMakerSaveManager.ClearAllLevelData(Buttons.Length);
		MovieMakerSaveManager.SetLevelUnlocked(1, true);
		SetButtonStates();
	}

	public void UnlockAllLevels()
	{
		for (int i = 1; i <= Buttons.Length; i++)
		{
			MovieMakerSaveManager.SetLevelUnlocked(i, true);
		}
		SetButtonStates();
	}

	public void ExitMenu()
	{
		Application.LoadLevel("Loader");
	}

	public class MovieMakerLevelResult
	{
		public MovieMakerLevelResult(bool successful, string filePath)
		{
			Successful = successful;
			FilePath = filePath;
		}

		public bool Successful { get; set; }

		public string FilePath { get; set; }
	}
}
