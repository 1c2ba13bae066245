// Stand-in for the Unity engine (Unity 4 API): cameras, renderers, materials, meshes, textures, colliders,
// particles, animation. Everything holds its values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public float pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public float pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }
		// draws nothing; the camera's scripts get OnPostRender as in Unity
		public void Render()
		{
			// Only OnPostRender is sent in this stub. Unity also sends OnPreCull and OnPreRender
			// to the camera's scripts.
			foreach (Component c in gameObject.m_Comps.ToArray())
				if (c is MonoBehaviour b && b.m_Awoken && b.enabled && !b.m_Destroyed) Engine.P_Msg(b, "OnPostRender");
		}

		// x/y in 0..1 from the bottom left, z = distance along the view direction
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float nx, ny;
			if (orthographic) { nx = v.x / (orthographicSize * aspect); ny = v.y / orthographicSize; }
			else
			{
				float f = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
				nx = v.x * f / aspect / v.z; ny = v.y * f / v.z;
			}
			return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
	}

	public class Renderer : Component
	{
		Material m_Material;
		[NonSerialized] bool m_Owned;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_Owned = false; } }
		// the first read makes a copy owned by this renderer; it is then also the shared material
		public Material material
		{
			get
			{
				if (!m_Owned && m_Material != null) { m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" }; m_Owned = true; }
				return m_Material;
			}
			set { sharedMaterial = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// The shared mesh is copied as it is, unlike Unity, which bakes the current skinned pose.
		/// With no shared mesh, the target mesh is left unchanged.
		/// </summary>
		public void BakeMesh(Mesh mesh) { if (sharedMesh != null) mesh.P_CopyFrom(sharedMesh); }
	}
	public sealed class ParticleSystemRenderer : Renderer { public Mesh mesh { get; set; } }
	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}

	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		Shader() { }
		public static Shader Find(string name)
		{
			Shader s;
			// In this stub any name yields a shader, made and cached on first request, while Unity
			// returns null for a shader it cannot find.
			if (!s_Shaders.TryGetValue(name, out s) || s == null) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();
		static Material s_Default;
		internal static Material P_Default { get { if (s_Default == null) s_Default = new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" }; return s_Default; } }

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; m_Props = new Dictionary<string, object>(source.m_Props); }
		public Shader shader { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		T P_Get<T>(string n, T def) { object v; return m_Props.TryGetValue(n, out v) && v is T t ? t : def; }
		public void SetColor(string name, Color color) { m_Props[name] = color; }
		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public void SetTexture(string name, Texture texture) { m_Props[name] = texture; }
		public Texture GetTexture(string name) { return P_Get<Texture>(name, null); }
		internal override Object P_Copy() { return new Material(this); }
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}
	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = width; m_Height = height; this.format = format; }
		public TextureFormat format { get; private set; }
		Color[] P_Px { get { return m_Pixels ?? (m_Pixels = new Color[Math.Max(0, m_Width * m_Height)]); } }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) P_Px[y * m_Width + x] = c; }
		/// <summary>
		/// Apply does nothing in this stub, while Unity uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = null; return true; }
		// nothing is drawn, so the area read from the render target becomes clear
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.clear);
		}
		// the size comes from the PNG header
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted, and only the width and height are read from its header,
			// with no pixels loaded. Unity also loads JPG data and the image itself.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			Resize((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
			return true;
		}
		internal override Object P_Copy() { Texture2D t = (Texture2D)base.P_Copy(); if (m_Pixels != null) t.m_Pixels = (Color[])m_Pixels.Clone(); return t; }
	}
	public sealed class RenderTexture : Texture
	{
		/// <summary>
		/// In this stub the depth and format are ignored, while Unity's RenderTexture keeps both.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; }
		public static RenderTexture active { get; set; }
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_V = new Vector3[0];
		Vector2[] m_UV = new Vector2[0], m_UV2 = new Vector2[0];
		Color[] m_C = new Color[0];
		int[][] m_Tris = { new int[0] };

		public Mesh() { }
		public Vector3[] vertices { get { return (Vector3[])m_V.Clone(); } set { m_V = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = (Vector2[])value.Clone(); } }
		// Unity 4: uv1 is the second UV set
		public Vector2[] uv1 { get { return (Vector2[])m_UV2.Clone(); } set { m_UV2 = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_C.Clone(); } set { m_C = (Color[])value.Clone(); } }
		public int[] triangles
		{
			get { var r = new List<int>(); foreach (int[] t in m_Tris) r.AddRange(t); return r.ToArray(); }
			// Indices are not checked against the vertex count in this stub, whereas Unity rejects
			// triangles that point past the vertices with an error.
			set { m_Tris = new[] { (int[])value.Clone() }; }
		}
		public void Clear()
		{
			m_V = new Vector3[0]; m_UV = new Vector2[0]; m_UV2 = new Vector2[0]; m_C = new Color[0];
			m_Tris = new[] { new int[0] };
		}

		// concatenates the meshes, their vertices moved by each instance's matrix
		public void CombineMeshes(CombineInstance[] combine)
		{
			var v = new List<Vector3>(); var uv = new List<Vector2>(); var uv2 = new List<Vector2>();
			var c = new List<Color>(); var tris = new List<int[]>();
			bool hasUV = false, hasUV2 = false, hasC = false;
			foreach (CombineInstance ci in combine)
			{
				Mesh m = ci.mesh;
				if (m == null) continue;
				int off = v.Count, cnt = m.m_V.Length;
				Matrix4x4 mx = ci.transform;
				foreach (Vector3 p in m.m_V) v.Add(mx.MultiplyPoint3x4(p));
				hasUV |= P_Add(uv, m.m_UV, cnt, x => x);
				hasUV2 |= P_Add(uv2, m.m_UV2, cnt, x => x);
				hasC |= P_Add(c, m.m_C, cnt, x => x);
				int[] t = m.triangles;
				for (int i = 0; i < t.Length; i++) t[i] += off;
				tris.Add(t);
			}
			Clear();
			m_V = v.ToArray();
			if (hasUV) m_UV = uv.ToArray();
			if (hasUV2) m_UV2 = uv2.ToArray();
			if (hasC) m_C = c.ToArray();
			var all = new List<int>(); foreach (int[] t in tris) all.AddRange(t); m_Tris = new[] { all.ToArray() };
		}
		static bool P_Add<T>(List<T> to, T[] from, int count, Func<T, T> f)
		{
			if (from.Length != count) { for (int i = 0; i < count; i++) to.Add(default(T)); return false; }
			foreach (T x in from) to.Add(f(x));
			return count > 0;
		}

		internal void P_CopyFrom(Mesh s)
		{
			m_V = (Vector3[])s.m_V.Clone(); m_UV = (Vector2[])s.m_UV.Clone();
			m_UV2 = (Vector2[])s.m_UV2.Clone(); m_C = (Color[])s.m_C.Clone();
			m_Tris = Array.ConvertAll(s.m_Tris, t => (int[])t.Clone());
		}
		internal override Object P_Copy() { Mesh m = new Mesh(); m.P_CopyFrom(this); return m; }
		// a primitive's mesh: a real unit quad for Quad, an empty named mesh otherwise
		internal static Mesh P_Primitive(PrimitiveType type)
		{
			Mesh m = new Mesh { name = type.ToString() };
			if (type != PrimitiveType.Quad) return m;
			m.m_V = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
			m.m_UV = new[] { new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1) };
			m.m_Tris = new[] { new[] { 0, 1, 2, 1, 0, 3 } };
			return m;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		[NonSerialized] bool m_Owned;
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Owned = false; } }
		// the first read makes a copy owned by this filter; it is then also the shared mesh
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) m_Mesh = new Mesh();
				else if (!m_Owned) { string n = m_Mesh.name; m_Mesh = (Mesh)m_Mesh.P_Copy(); m_Mesh.name = n + " Instance"; }
				m_Owned = true;
				return m_Mesh;
			}
			set { m_Mesh = value; m_Owned = true; }
		}
	}

	public sealed class Font : Object
	{
		Material m_Material;
		public Material material
		{
			get { return m_Material ?? (m_Material = new Material(Shader.Find("UI/Default Font")) { name = "Font Material", mainTexture = new Texture2D(256, 256) { name = "Font Texture" } }); }
			set { m_Material = value; }
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public float characterSize { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public sealed class BoxCollider : Collider { }
	public sealed class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}
	public sealed class MeshCollider : Collider { }

	// particles only play on an active object; deactivation stops them, activation plays them when playOnAwake
	public sealed class ParticleSystem : Component
	{
		bool m_Playing;
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return m_Playing && gameObject.activeInHierarchy; } }
		public void Play(bool withChildren) { P_Each(withChildren, p => p.m_Playing = p.gameObject.activeInHierarchy); }
		public void Stop(bool withChildren) { P_Each(withChildren, p => p.m_Playing = false); }
		void P_Each(bool withChildren, Action<ParticleSystem> f)
		{
			if (!withChildren) f(this);
			else foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) f(p);
		}
		internal override void P_Added() { if (gameObject.activeInHierarchy) P_Activated(true); }
		internal override void P_Activated(bool on) { m_Playing = on && playOnAwake; }
	}


	// keeps the name of the clip that plays; clips do not end by themselves
	public sealed class Animation : Behaviour
	{
		string m_Playing;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return m_Playing != null && gameObject.activeInHierarchy; } }
		public bool Play(string animation)
		{
			if (!gameObject.activeInHierarchy) return false;
			// Any clip name is accepted in this stub, while Unity returns false when the Animation
			// has no clip of that name.
			m_Playing = animation;
			return true;
		}
		public void Stop() { m_Playing = null; }
		public void Stop(string name) { if (m_Playing == name) Stop(); }
	}
}
