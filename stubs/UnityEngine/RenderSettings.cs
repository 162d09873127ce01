// Stand-in for the Unity engine: global render, quality and system settings that hold values.
namespace UnityEngine
{
	public enum FogMode { ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogDensity = 0.01f;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
	}
}

// The game imports this namespace; Unity's enum here keeps it present in the assembly.
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }
}
