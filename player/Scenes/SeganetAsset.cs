// The Seganet Resources prefab (the connection icon canvas), registered by every scene that can be the first one run.
namespace PlayerHost
{
	static class SeganetAsset
	{
		public static void Register()
		{
			if (UnityEngine.Resources.Load<Seganet>("Seganet") != null)
				return;
			Make.Prefab("Seganet", () =>
			{
				var s = Make.Add<Seganet>("Seganet");
				s.CanvasRoot = Make.Go("SeganetCanvas", s.transform);
				s.ConnectedIcon = Make.Go("ConnectedIcon", s.CanvasRoot.transform);
				s.AllowedScenes = new[] { "Loader", "Customizer", "secretgamelogin", "secretgame" };
				return s;
			});
		}
	}
}
