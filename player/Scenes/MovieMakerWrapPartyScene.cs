// Scene set-up for `MovieMakerWrapParty`: the party after the last movie (WrapPartyManager) with the guestbook link.
using UnityEngine;
using UnityEngine.EventSystems;

namespace PlayerHost
{
	static class MovieMakerWrapPartyScene
	{
		public static void Build()
		{
			Make.Camera();
			Make.Go("EventSystem").AddComponent<EventSystem>();
			var canvas = Make.Add<Canvas>("Canvas").transform;
			var ui = Make.Add<CanvasGroup>("WrapPartyUI", canvas);
			Make.Text("Thanks", ui.transform, "THAT'S A WRAP!");

			var party = Make.Add<WrapPartyManager>("WrapPartyManager");
			party.UIgroup = ui;
			Make.Button("Guestbook", ui.transform, party.GoToGuestbook);
			Make.Button("Back", ui.transform, party.BackToMainMenu);
		}
	}
}
