// Stand-in for the Unity engine: render assets (shaders, materials with named values, meshes, textures with pixels in memory).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public enum TextureWrapMode { Repeat, Clamp }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

		public Shader() { }

		/// <summary>
		/// Any name gives a shader here, made on first request and kept per name; Unity's
		/// Shader.Find returns null when no shader has that name.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!byName.TryGetValue(name, out s))
				byName[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> store;
		Material storeOwner;
		internal Renderer owner;
		public Shader shader;

		public Material() : this(Shader.Find("Diffuse")) { }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			foreach (var kv in source.values)
				values[kv.Key] = kv.Value;
		}

		// Named values; a copy made by Instantiate gets its own table on first use.
		Dictionary<string, object> values
		{
			get
			{
				if (storeOwner != this)
				{
					store = store != null ? new Dictionary<string, object>(store) : new Dictionary<string, object>();
					storeOwner = this;
				}
				return store;
			}
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		T Get<T>(string key, T fallback)
		{
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : fallback;
		}

		public void SetFloat(string propertyName, float value) { values[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetInt(string propertyName, int value) { values[propertyName] = (float)value; }
		public void SetVector(string propertyName, Vector4 value) { values[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { return Get(propertyName, propertyName == "_Color" ? new Vector4(1f, 1f, 1f, 1f) : Vector4.zero); }
		public void SetColor(string propertyName, Color value) { SetVector(propertyName, value); }
		public Color GetColor(string propertyName) { return GetVector(propertyName); }
		public void SetTexture(string propertyName, Texture value) { values[propertyName] = value; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 value) { values[propertyName + "@offset"] = value; }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];
		internal Object owner;
		public Bounds bounds;

		public Mesh() { }

		internal Mesh Copy(string copyName)
		{
			return new Mesh { name = copyName, verts = verts, norms = norms, uvs = uvs, cols = cols, tris = tris, bounds = bounds };
		}

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = (Color[])value.Clone(); } }

		// Like Unity, assigning triangles recalculates the bounds.
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); RecalculateBounds(); } }

		public void Clear()
		{
			verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; cols = new Color[0]; tris = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts)
				b.Encapsulate(v);
			bounds = b;
		}
	}

	public class Texture : Object
	{
		public TextureWrapMode wrapMode;
		internal int w = 8, h = 8;

		public Texture() { }

		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D() : this(8, 8) { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// The format and mipmap arguments are ignored and every pixel starts white; Unity stores
		/// the texture in the requested format and builds mip levels when asked.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = Color.white;
		}

		int Wrap(int v, int size) { return wrapMode == TextureWrapMode.Repeat ? ((v % size) + size) % size : (v < 0 ? 0 : v >= size ? size - 1 : v); }

		public Color GetPixel(int x, int y) { return pixels[Wrap(y, h) * w + Wrap(x, w)]; }

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h)
				pixels[y * w + x] = color;
		}

		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * w - 0.5f, fy = v * h - 0.5f;
			int x = Mathf.FloorToInt(fx), y = Mathf.FloorToInt(fy);
			float tx = fx - x, ty = fy - y;
			Color bottom = Color.LerpUnclamped(GetPixel(x, y), GetPixel(x + 1, y), tx);
			Color top = Color.LerpUnclamped(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx);
			return Color.LerpUnclamped(bottom, top, ty);
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length)
				throw new ArgumentException("Texture2D.SetPixels: array size does not match the texture");
			pixels = (Color[])colors.Clone();
		}

		/// <summary>
		/// Empty because pixels only live in memory here; in Unity, Apply uploads the changed
		/// pixels to the graphics card.
		/// </summary>
		public void Apply() { }

		// Reads from RenderTexture.active (or the screen): pixels there are the clear colour of the camera drawing into it.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Color c = RenderTexture.ActiveColour();
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, c);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture() : this(256, 256, 24) { }

		/// <summary>
		/// The depth argument is ignored; in Unity it sets the bits of the depth buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			w = width;
			h = height;
		}

		internal static Color ActiveColour()
		{
			Camera cam = Camera.main;
			if (active != null)
				cam = Array.Find(Object.FindObjectsOfType<Camera>(), c => c.targetTexture == active);
			return cam != null ? cam.backgroundColor : Color.black;
		}
	}

	public class MovieTexture : Texture
	{
		AudioClip clip;
		float start;
		bool playing;
		public bool loop;
		/// <summary>
		/// Fixed at one second for every movie; Unity's MovieTexture.duration gives the length of
		/// the loaded movie.
		/// </summary>
		public float duration { get; } = 1f;
		/// <summary>
		/// Always true here; Unity reports whether enough of the movie has loaded to play.
		/// </summary>
		public bool isReadyToPlay { get { return true; } }

		public MovieTexture() { }

		public AudioClip audioClip
		{
			get { return clip ?? (clip = new AudioClip(duration) { name = name }); }
		}

		public bool isPlaying { get { return playing && (loop || Time.time - start < duration); } }

		public void Play()
		{
			if (!isPlaying)
				start = Time.time;
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class Sprite : Object
	{
		public Sprite() { }
	}

	// PNG writer (zlib stream: header, deflate, adler32; chunks with crc32) for screenshots.
	internal static class Png
	{
		static readonly uint[] crcTable = new uint[256];

		static Png()
		{
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				crcTable[n] = c;
			}
		}

		static byte ToByte(float f) { return (byte)Math.Round((f < 0f ? 0f : f > 1f ? 1f : f) * 255f); }

		// pixel(x, y) with y counted from the bottom row, like Unity textures.
		internal static byte[] Encode(int width, int height, Func<int, int, Color> pixel, bool alpha)
		{
			int bpp = alpha ? 4 : 3, stride = 1 + width * bpp;
			var raw = new byte[stride * height];
			for (int row = 0; row < height; row++)
			{
				int o = row * stride + 1;
				for (int x = 0; x < width; x++, o += bpp)
				{
					Color c = pixel(x, height - 1 - row);
					raw[o] = ToByte(c.r); raw[o + 1] = ToByte(c.g); raw[o + 2] = ToByte(c.b);
					if (alpha)
						raw[o + 3] = ToByte(c.a);
				}
			}
			var z = new MemoryStream();
			z.WriteByte(0x78);
			z.WriteByte(0x9C);
			using (var d = new DeflateStream(z, CompressionMode.Compress, true))
				d.Write(raw, 0, raw.Length);
			uint a = 1, b = 0;
			foreach (byte v in raw)
			{
				a = (a + v) % 65521;
				b = (b + a) % 65521;
			}
			WriteUInt(z, (b << 16) | a);

			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new MemoryStream();
			WriteUInt(ihdr, (uint)width);
			WriteUInt(ihdr, (uint)height);
			ihdr.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteUInt(Stream s, uint v)
		{
			s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteUInt(s, (uint)data.Length);
			var head = new byte[] { (byte)type[0], (byte)type[1], (byte)type[2], (byte)type[3] };
			s.Write(head, 0, 4);
			s.Write(data, 0, data.Length);
			uint c = 0xFFFFFFFFu;
			foreach (byte v in head)
				c = crcTable[(c ^ v) & 0xFF] ^ (c >> 8);
			foreach (byte v in data)
				c = crcTable[(c ^ v) & 0xFF] ^ (c >> 8);
			WriteUInt(s, c ^ 0xFFFFFFFFu);
		}
	}
}
