// Stand-in for the Unity engine: immediate-mode GUI, GUIText and Gizmos, compile-only since nothing is drawn.
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public static class GUI
	{
		public static Color color = Color.white;

		// OnGUI is never drawn, so no button is ever pressed.
		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}

	public static class Gizmos
	{
		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}
