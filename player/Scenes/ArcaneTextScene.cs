// Scene set-up for `ArcaneText`: the 3D text sample (TestText), a long wrapping sign and a two-line title, and SceneManager (Cancel reloads).
using UnityEngine;

namespace PlayerHost
{
	static class ArcaneTextScene
	{
		public static void Build()
		{
			ArcaneFontAsset.Register();
			Make.Add<TestText>("TestText");
			Make.Add<SceneManager>("SceneManager");

			var sign = Make.Add<ArcaneTextField>("Sign");
			sign.transform.position = new Vector3(0f, 3f, 0f);
			sign.gameObject.AddComponent<FadeIn>();
			sign.text = "a long line of words wraps on its own";
			sign.fontName = "MicroSans";
			sign.fontSize = 0.3f;
			sign.maxLineLength = 2f;
			sign.alignment = AlignmentEnum.Right;
			sign.vertAlignment = VerticalAlignmentEnum.Top;
			sign.material = new Material(Shader.Find("Diffuse"));

			var title = Make.Add<ArcaneTextField>("Title");
			title.transform.position = new Vector3(0f, -3f, 0f);
			title.gameObject.AddComponent<Jitter>().jitterIntensity = 0.05f;
			title.text = "ARCANE_TEXT";
			title.alignment = AlignmentEnum.Center;
			title.material = new Material(Shader.Find("Diffuse"));
		}
	}
}
