// Scene set-up for `Loader`: the boot screens (LoadSequence, BootText, LoaderText) and the hub menu (GameMenu).
using UnityEngine;
using UnityEngine.UI;

namespace PlayerHost
{
	/// <summary>
	/// Builds the boot screens first, then the hub menu. BuildMenu needs the LoadSequence, because
	/// the update link button goes under VersionUpdateRoot.
	/// </summary>
	static class LoaderScene
	{
		public static void Build()
		{
			Make.Camera();
			var canvas = Make.Add<Canvas>("Canvas").transform;
			Make.Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			SeganetAsset.Register();

			var boot = Make.Go("BootScreen", canvas);
			var studio = Make.Go("StudioScreen", canvas);
			Make.Text("StudioLogo", studio.transform, "a game by two studios");
			var title = Make.Go("TitleScreen", canvas);
			Make.Text("PressAnyKey", title.transform, "PRESS ANY KEY");
			var menuScreen = Make.Go("MenuScreen", canvas);

			var sequence = Make.Add<LoadSequence>("LoadSequence");
			// LoadSequence gets the screens in this order: boot, studio, title, then menu.
			sequence.screens = new[] { boot, studio, title, menuScreen };
			sequence.sceneChangeSound = Make.Audio("SceneChangeSound", sequence.transform, "scenechange");
			sequence.VersionUpdateRoot = Make.Go("VersionUpdate", canvas);
			sequence.VersionUpdateText = Make.Text("VersionUpdateText", sequence.VersionUpdateRoot.transform);

			// LoaderText and BootText share the boot object, and BootText is given the LoaderText
			// to read its text from.
			var loaderText = boot.AddComponent<LoaderText>();
			loaderText.headerText = "BIOS v1.0\nMemory test... OK\n";
			loaderText.textChunks = new[] { "Loading drivers\nMounting disks\nStarting sound\n", "Checking hardware\nLoading fonts\nWarming up\n" };
			loaderText.footerText = "System ready\n";
			var bootText = boot.AddComponent<BootText>();
			bootText.textBox = Make.Text("BootTextBox", boot.transform);
			bootText.bootBGSound = Make.Audio("BootSound", boot.transform, "bootsound", true);
			bootText.loaderText = loaderText;
			bootText.completeText = "LOADING";

			BuildMenu(menuScreen.transform, sequence);
		}

		static void BuildMenu(Transform screen, LoadSequence sequence)
		{
			var menu = screen.gameObject.AddComponent<GameMenu>();
			var holder = Make.Go("AnimationHolder", screen).transform;
			menu.animationHolder = holder;
			menu.animSpeed = 5f;
			menu.titleImage = Make.Add<Image>("TitleImage", holder);
			menu.mainMenu = Make.Go("MainMenu", holder);
			// Both description menus sit beside the main menu under AnimationHolder, whose
			// transform is animSpeed's target.
			menu.descriptionMenu = Make.Go("DescriptionMenu", holder, false);
			menu.oculusDescriptionMenu = Make.Go("OculusDescriptionMenu", holder, false);
			var main = menu.mainMenu.transform;
			var desc = menu.descriptionMenu.transform;
			var ocu = menu.oculusDescriptionMenu.transform;
			menu.titleText = Make.Text("TitleText", desc);
			menu.descriptionText = Make.Text("DescriptionText", desc);
			menu.thumbnailImage = Make.Add<Image>("Thumbnail", desc);
			menu.oculusTitleText = Make.Text("OculusTitleText", ocu);
			menu.oculusDescriptionText = Make.Text("OculusDescriptionText", ocu);
			menu.oculusThumbnailImage = Make.Add<Image>("OculusThumbnail", ocu);
			var playAnyway = Make.Button("PlayWithoutHeadset", ocu, menu.LaunchGame);
			// Holds two texts, the notice and the label of the play-anyway button.
			menu.oculusNotConnectedText = new[] { Make.Text("OculusNotConnected", ocu, "Headset not connected"), Make.Text("PlayWithoutHeadsetText", playAnyway.transform, "Play without headset") };
			var ocuPlay = Make.Button("OculusPlay", ocu, menu.LaunchGame);
			// The menu gets the headset play button's Image, and the "Headset connected" label is
			// placed inside that button.
			menu.oculusPlayButton = ocuPlay.GetComponent<Image>();
			menu.oculusConnectedText = Make.Text("OculusConnected", ocuPlay.transform, "Headset connected");
			Make.Button("Back", desc, menu.Back);
			Make.Button("Play", desc, menu.LaunchGame);
			Make.Button("OculusBack", ocu, menu.Back);

			// The buttons below pick games by index. The Roommates entry at 0 goes through
			// SelectOcculusGame and the others through SelectGame, so reordering this list means
			// changing those indices too.
			menu.games = new[]
			{
				Game("Roommates", "Roommates", "A story in a small room, best seen with a headset."),
				Game("Make My Sonic", "Customizer", "Shape and colour your own character."),
				Game("Movie Maker", "MovieMakerMenu", "Shoot short movies on set."),
				Game("Secret", "secretgamelogin", "???"),
			};
			Make.Button("RoommatesButton", main, () => menu.SelectOcculusGame(0));
			Make.Button("CustomizerButton", main, () => menu.SelectGame(1));
			Make.Button("MovieMakerButton", main, () => menu.SelectGame(2));
			Make.Button("SecretButton", main, () => menu.SelectGame(3));
			menu.screenSizeText = Make.Text("ScreenSizeText", main);
			Make.Button("ScreenSizeUp", main, menu.IncreaseScreenSize);
			Make.Button("ScreenSizeDown", main, menu.DecreaseScreenSize);
			Make.Button("ClearSave", main, menu.ShowClearSaveDialog);
			Make.Button("StudioOneLink", main, menu.GoToNorsaTiaSite);
			Make.Button("StudioTwoLink", main, menu.GoToZalvaLorSite);
			Make.Button("UpdateLink", sequence.VersionUpdateRoot.transform, menu.OpenVersionUpdateUrl);

			var music = Make.Audio("MenuMusic", screen, "menumusic", true);
			menu.menuMusic = music;
			// The low-pass filter sits on the music's own object, so it filters that source.
			menu.musicFilter = music.gameObject.AddComponent<AudioLowPassFilter>();
			menu.selectSound = Make.Clip("select");
			menu.deselectSound = Make.Clip("deselect");

			var wave = Make.Add<WaveTitle>("WaveTitle", holder);
			var waveRenderer = wave.gameObject.AddComponent<CanvasRenderer>();
			waveRenderer.SetMaterial(new Material(Shader.Find("UI/WaveTitle")), null);
			// The wave material is set on a CanvasRenderer that the WaveTitle gets as its only
			// renderer. The Title button under it calls Clicked.
			wave.Renderers = new[] { waveRenderer };
			wave.ClickClip = Make.Clip("titleclick");
			Make.Button("Title", wave.transform, wave.Clicked);
			menu.waveTitle = wave;

			// The ease is built on IntroEase with the main menu as its object and a length of 1.5.
			menu.IntroEaseComponent = Make.GrowIn(Make.Add<TorvaBexEaseComponent>("IntroEase", holder), main.gameObject, 1.5f);
		}

		static GameInfo Game(string name, string scene, string description)
		{
			// The thumbnail sprite is named after the scene: "Customizer" loads
			// "thumb_Customizer".
			return new GameInfo { gameName = name, sceneName = scene, description = description, thumbnail = Resources.Load<Sprite>("thumb_" + scene) };
		}
	}
}
