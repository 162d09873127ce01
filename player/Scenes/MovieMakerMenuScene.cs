// Scene set-up for `MovieMakerMenu`: the movie maker's level select (MovieMakerMenu, MovieMakerLevelButton) with its camera intro.
using UnityEngine;
using UnityEngine.EventSystems;

namespace PlayerHost
{
	static class MovieMakerMenuScene
	{
		public static void Build()
		{
			// Registration runs before any object of the menu is built.
			ScenarioCollectionAsset.Register();
			var cam = Make.Camera();
			// This Animator is handed to the menu as cameraAnimator. Make.Camera has already
			// tagged the camera MainCamera and given it a listener.
			var camAnimator = cam.gameObject.AddComponent<Animator>();
			Make.Go("EventSystem").AddComponent<EventSystem>();
			var canvas = Make.Add<Canvas>("Canvas");
			var ui = canvas.gameObject.AddComponent<CanvasGroup>();

			// The buttons come before the menu, so their Awake sets LevelNumber before the menu's Awake reads it.
			var levels = new[] { Level("Level1", canvas.transform), Level("Level2", canvas.transform), Level("Level3", canvas.transform) };
			// The DLC button is made like the level buttons but is kept out of Buttons and carries
			// its own identifier.
			var secret = Level("DLCRoommate", canvas.transform);
			secret.DlcIdentifier = "roommate";

			var menu = Make.Add<MovieMakerMenu>("MovieMakerMenu");
			var music = menu.gameObject.AddComponent<AudioSource>();
			music.clip = Make.Clip("mmmenumusic");
			// The music is not started on awake. Of the two sources below, the ambience loops and
			// the jingle does not.
			music.playOnAwake = false;
			menu.Buttons = levels;
			menu.DLCButtons = new[] { secret };
			menu.LevelStartClip = Make.Clip("levelstart");
			menu.cameraAnimator = camAnimator;
			menu.sonicTeamSound = Make.Audio("StudioJingle", menu.transform, "studiojingle");
			menu.AmbientAudioSource = Make.Audio("Ambience", menu.transform, "setambience", true);
			menu.UICanvasGroup = ui;
			menu.UIEaseType = TorvaBexEasing.EaseType.EaseOutCubic;

			// These four buttons call menu methods directly through their onClick listeners.
			Make.Button("Instructions", canvas.transform, menu.LoadInstructions);
			Make.Button("ClearSaveData", canvas.transform, menu.ClearSaveData);
			Make.Button("UnlockAllLevels", canvas.transform, menu.UnlockAllLevels);
			Make.Button("Exit", canvas.transform, menu.ExitMenu);
		}

		/// <summary>
		/// The button gets no click listener and one Title text child. MovieMakerLevelButton is
		/// added last, on the same object.
		/// </summary>
		static MovieMakerLevelButton Level(string name, Transform parent)
		{
			var button = Make.Button(name, parent, null);
			Make.Text("Title", button.transform);
			return button.gameObject.AddComponent<MovieMakerLevelButton>();
		}
	}
}
