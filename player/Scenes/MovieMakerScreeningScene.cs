// Scene set-up for `MovieMakerScreening`: the screening room plays the saved take, shows a critic's quote, where the file went, and next/replay/menu/tweet buttons.
using UnityEngine;
using UnityEngine.UI;

namespace PlayerHost
{
	static class MovieMakerScreeningScene
	{
		public static void Build()
		{
			var cam = Make.Camera("ScreeningCamera");
			var ease = cam.gameObject.AddComponent<ScreeningRoomCamera>();
			// The camera's field of view runs from 30 to 60 over a length of 3, with EaseOutCubic.
			ease.startFOV = 30f;
			ease.endFOV = 60f;
			ease.length = 3f;
			ease.easeType = TorvaBexEasing.EaseType.EaseOutCubic;

			Make.Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			var canvas = Make.Add<Canvas>("Canvas").transform;
			var screen = Make.Add<MeshRenderer>("MovieScreen");
			screen.transform.position = new Vector3(0f, 2f, 8f);
			screen.material = new Material(Shader.Find("Unlit/Texture"));
			// The message object lives on the canvas, not on the screen, and is handed to the
			// player component.
			screen.gameObject.AddComponent<MoviePlayer>().ErrorMessageObject = Make.Text("NoMovieMessage", canvas, "the film got lost; enjoy this instead").gameObject;

			var menu = canvas.gameObject.AddComponent<MovieScreeningMenu>();
			menu.QuoteText = Make.Text("Quote", canvas);
			menu.NextLevelSound = Make.Clip("next_level");
			menu.BackToMenuSound = Make.Clip("back_to_menu");
			// The label is a child of the NextScene button and is kept so the menu can change its
			// text.
			menu.NextLevelButtonText = Make.Text("NextSceneText", Make.Button("NextScene", canvas, menu.NextLevel).transform);
			Make.Button("Replay", canvas, menu.ReplayLevel);
			Make.Button("BackToMenu", canvas, menu.BackToMainMenu);
			Make.Button("Tweet", canvas, menu.TweetVideo);
			// Runs after the tweet button is already on the canvas.
			TwitterAssets.Register(canvas);

			// The saved-file text and the OpenFolder button are both children of FileSaved, with a
			// HideDelay of 4.
			var saved = Make.Add<MovieFileSavedText>("FileSaved", canvas);
			saved.FileSavedText = Make.Text("FileSavedText", saved.transform);
			saved.HideDelay = 4f;
			Make.Button("OpenFolder", saved.transform, saved.OpenFile);
		}
	}
}
