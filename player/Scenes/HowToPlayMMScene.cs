// Scene set-up for `HowToPlayMM`: the movie maker's instructions page; Back or holding Escape (EscapeKeyExit) returns to the level select.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PlayerHost
{
	/// <summary>
	/// Both ways out lead to page.BackToMainMenu: the Back button calls it directly, and
	/// EscapeKeyExit calls it when its slider fills.
	/// </summary>
	static class HowToPlayMMScene
	{
		public static void Build()
		{
			Make.Camera();
			Make.Go("EventSystem").AddComponent<EventSystem>();
			var canvas = Make.Add<Canvas>("Canvas").transform;
			var ui = Make.Add<CanvasGroup>("InstructionsUI", canvas);
			Make.Text("Instructions", ui.transform, "Steer the camera with the mouse, hold the left button to record, and follow the script.");

			var page = Make.Add<WrapPartyManager>("InstructionsPage");
			// The page gets the instructions' CanvasGroup, with a 0.5-second delay.
			page.UIgroup = ui;
			page.UIdelay = 0.5f;
			Make.Button("Back", ui.transform, page.BackToMainMenu);

			var exit = Make.Add<EscapeKeyExit>("EscapeExit", canvas);
			// The exit's CanvasGroup and Slider are its own, separate from the instructions'
			// group.
			exit.CanvasGroup = exit.gameObject.AddComponent<CanvasGroup>();
			exit.Slider = Make.Add<Slider>("EscapeSlider", exit.transform);
			exit.SliderCurve = TorvaBexEasing.EaseType.EaseOutCubic;
			exit.FilledUpEvent.AddListener(page.BackToMainMenu);
		}
	}
}
