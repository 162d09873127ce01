// Scene set-up for `secretgamelogin`: the secret game's title (SecretGameLogin) with its character menu.
using UnityEngine;
using UnityEngine.EventSystems;

namespace PlayerHost
{
	static class SecretGameLoginScene
	{
		public static void Build()
		{
			// SeganetAsset.Register returns early once a Seganet prefab loads from Resources, so
			// any scene that may run first can call it without a second prefab being made.
			SeganetAsset.Register();
			Make.Camera();
			Make.Go("EventSystem").AddComponent<EventSystem>();
			var canvas = Make.Add<Canvas>("Canvas").transform;

			// The login component's fields are filled in below: its sounds become children of the
			// login object, and its menus become children of the canvas.
			var login = Make.Add<SecretGameLogin>("SecretGameLogin");
			login.character = Make.Go("Character");
			login.character.AddComponent<MeshRenderer>();
			login.character.AddComponent<SetSonicColor>();
			login.noCharacterShadow = Make.Go("NoCharacterShadow");
			login.introSound = Make.Audio("IntroSound", login.transform, "secretintro");
			login.playSound = Make.Audio("PlaySound", login.transform, "secretplay");
			login.music = Make.Audio("Music", login.transform, "secretmusic", true);

			login.titleMenu = Make.Go("TitleMenu", canvas);
			Make.Button("Play", login.titleMenu.transform, login.OnPlayButton);
			// TitleExit here and Exit in the character menu both go to the same OnExitButton
			// handler.
			Make.Button("TitleExit", login.titleMenu.transform, login.OnExitButton);

			// Unlike the title menu, the character menu is made with false as a third argument;
			// its buttons and messages are its children, so they share its active state.
			login.characterMenu = Make.Go("CharacterMenu", canvas, false);
			var menu = login.characterMenu.transform;
			Make.Button("Exit", menu, login.OnExitButton);
			login.loginButton = Make.Button("Login", menu, login.OnLoginButton).gameObject;
			login.errorMessage = Make.Text("ErrorMessage", menu, "No character on Seganet. Make one in Make My Sonic and upload it.").gameObject;
			login.noAdapterMessage = Make.Text("NoAdapterMessage", menu, "No network adapter found. Connect to Seganet.").gameObject;
			login.ascensionPanel = Make.Go("AscensionPanel", menu);
			login.ascensionText = Make.Text("AscensionText", login.ascensionPanel.transform);
			// Only this button gets ShowByAscensions, with a requirement of one ascension; no
			// other menu button has that component.
			Make.Button("ChaoGarden", menu, login.OnChaoGardenButton).gameObject.AddComponent<ShowByAscensions>().numAscensionsRequired = 1;
		}
	}
}
