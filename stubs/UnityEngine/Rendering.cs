// Stand-in for the Unity engine: materials, shaders, textures, renderers, meshes, cameras, lights and text meshes.
// They keep what the scripts set and read back; nothing is drawn. Texture2D keeps its pixels and encodes real PNG files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum LightShadows { None, Hard, Soft }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, where Find returns null for a
		/// shader it does not know.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	// A material's properties by name; a list of entries, so that a copied material gets its own.
	public class Material : Object
	{
		[Serializable]
		class Property
		{
			public string name;
			public Color color;
			public float value;
			public Texture texture;
		}

		List<Property> properties = new List<Property>();
		List<string> keywords = new List<string>();
		public Shader shader;

		Material() { shader = Shader.Find("Standard"); }

		Property Get(string name, bool add)
		{
			var p = properties.Find(x => x.name == name);
			if (p == null && add) properties.Add(p = new Property { name = name });
			return p;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string name, Color color) { Get(name, true).color = color; }
		public Color GetColor(string name) { var p = Get(name, false); return p == null ? new Color(0f, 0f, 0f, 0f) : p.color; }
		public void SetFloat(string name, float value) { Get(name, true).value = value; }
		public float GetFloat(string name) { var p = Get(name, false); return p == null ? 0f : p.value; }
		public void SetTexture(string name, Texture texture) { Get(name, true).texture = texture; }
		public Texture GetTexture(string name) { var p = Get(name, false); return p == null ? null : p.texture; }
		/// <summary>
		/// The scale is dropped in this stub; Unity stores it on the material's texture property.
		/// </summary>
		public void SetTextureScale(string name, Vector2 scale) { }
		public void EnableKeyword(string keyword) { if (!keywords.Contains(keyword)) keywords.Add(keyword); }
	}

	public class Texture : Object
	{
		internal int widthField, heightField;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
		public int width { get { return widthField; } }
		public int height { get { return heightField; } }
	}

	public sealed class Cubemap : Texture { }

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int antiAliasing = 1;
		internal Color[] pixels = new Color[0];

		public RenderTexture(int width, int height, int depth)
		{
			widthField = width; heightField = height;
			pixels = new Color[width * height];
		}
		RenderTexture() { }
	}

	// Pixels are kept row by row from the bottom, as the engine does.
	public sealed class Texture2D : Texture
	{
		Color[] pixels = new Color[0];
		TextureFormat format = TextureFormat.RGBA32;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			widthField = width; heightField = height; this.format = format;
			pixels = new Color[width * height];
		}
		Texture2D() { }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		/// <summary>
		/// The level is ignored and every call returns the full-size pixels, while Unity returns
		/// the pixels of the requested mip level.
		/// </summary>
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
		public void Apply() { }

		// Copies from the active render texture (what the last Camera.Render left there), black without one.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var rt = RenderTexture.active;
			int sx = (int)source.x, n = Mathf.Max(0, Mathf.Min((int)source.width, width - destX));
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
			{
				int sy = (int)source.y + y, row = (destY + y) * width + destX;
				int copied = rt != null && sy < rt.height ? Mathf.Clamp(rt.width - sx, 0, n) : 0;
				if (copied > 0) Array.Copy(rt.pixels, sy * rt.width + sx, pixels, row, copied);
				for (int x = copied; x < n; x++) pixels[row + x] = new Color(0f, 0f, 0f, 1f);
			}
		}

		public byte[] EncodeToPNG() { return Png.Encode(width, height, pixels, format != TextureFormat.RGB24); }
	}

	// A minimal PNG writer: 8-bit RGB or RGBA, no filtering, one zlib stream.
	static class Png
	{
		static uint[] crcTable;

		internal static byte[] Encode(int width, int height, Color[] pixels, bool alpha)
		{
			var raw = new byte[(width * (alpha ? 4 : 3) + 1) * height];
			int at = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				raw[at++] = 0;
				for (int i = y * width, end = i + width; i < end; i++)
				{
					raw[at++] = Byte(pixels[i].r); raw[at++] = Byte(pixels[i].g); raw[at++] = Byte(pixels[i].b);
					if (alpha) raw[at++] = Byte(pixels[i].a);
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float v) { return v <= 0f ? (byte)0 : v >= 1f ? (byte)255 : (byte)MathF.Round(v * 255f); }

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			BigEndian(b, 8 + data.Length, Crc(b, 4, 4 + data.Length));
			s.Write(b, 0, b.Length);
		}

		static uint Crc(byte[] b, int start, int count)
		{
			if (crcTable == null)
			{
				crcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					crcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public sealed class Sprite : Object { }

	public sealed class Mesh : Object
	{
		/// <summary>
		/// A plain field in this stub, so callers share and can change the array; Unity's vertices
		/// getter returns a new copy on each read.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public bool isReadable = true;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	// sharedMaterial(s) are the assets; reading material(s) gives this renderer its own copies on first access.
	public class Renderer : Component
	{
		public bool enabled = true;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public bool receiveShadows = true;
		Material[] shared = new Material[0];
		[Host.NotCopied] bool instanced;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
		}
		public Material[] sharedMaterials
		{
			set { shared = (Material[])value.Clone(); instanced = false; }
		}
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; instanced = true; }
		}
		public Material[] materials
		{
			set { sharedMaterials = value; instanced = true; }
		}

		void Instance()
		{
			if (instanced) return;
			instanced = true;
			for (int i = 0; i < shared.Length; i++)
				if (shared[i] != null)
				{
					var copy = (Material)Clone.CopyAsset(shared[i]);
					copy.name = shared[i].name + " (Instance)";
					shared[i] = copy;
				}
		}

		// The world box around the mesh's vertices (of the MeshFilter, or the skinned mesh), a point without one.
		public Bounds bounds
		{
			get
			{
				var skinned = this as SkinnedMeshRenderer;
				var filter = GetComponent<MeshFilter>();
				var mesh = skinned != null ? skinned.sharedMesh : filter != null ? filter.sharedMesh : null;
				if (mesh == null || mesh.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Vector3 min = transform.TransformPoint(mesh.vertices[0]), max = min;
				foreach (var v in mesh.vertices)
				{
					var p = transform.TransformPoint(v);
					min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
					max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class TrailRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public bool clearStencilAfterLightingPass;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>())
					.FirstOrDefault(c => c != null && c.enabled);
			}
		}

		// Nothing is drawn: a target texture is only cleared to the background colour.
		public void Render()
		{
			if (targetTexture != null && clearFlags == CameraClearFlags.SolidColor)
				for (int i = 0; i < targetTexture.pixels.Length; i++) targetTexture.pixels[i] = backgroundColor;
		}
		/// <summary>
		/// Leaves the cubemap untouched and still returns true, whereas Unity renders the six faces
		/// into it.
		/// </summary>
		public bool RenderToCubemap(Cubemap cubemap) { return true; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public LightShadows shadows;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}
}
