// The 3D text fonts' glyph meshes as Resources serves them: "<font>/<font>_<char code>" for each printable character, the name ArcaneText parses; each a blank 0.6 x 1 cell.
using UnityEngine;

namespace PlayerHost
{
	static class ArcaneFontAsset
	{
		public static void Register()
		{
			foreach (var font in new[] { "MicroSans", "HeitiSC" })
			{
				for (int c = 33; c < 127; c++)
				{
					var mesh = new Mesh { name = font + "_" + c };
					mesh.vertices = new[] { Vector3.zero, new Vector3(0.6f, 0f, 0f), Vector3.up, new Vector3(0.6f, 1f, 0f) };
					mesh.triangles = new[] { 0, 2, 1, 1, 2, 3 };
					Resources.Register(font + "/" + mesh.name, mesh);
				}
			}
		}
	}
}
