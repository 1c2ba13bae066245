// Stand-in for the Unity engine (Unity 4 API): Resources, assets, asset bundles, layers, PlayerPrefs, Debug,
// Screen, Application.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Loads files under AppContext.BaseDirectory/Resources by path without extension (assets are cached by file)
	public static class Resources
	{
		static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static string[] s_Text = { ".xml", ".txt", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, System.Type systemTypeInstance)
		{
			foreach (string file in P_Files(path))
			{
				Object o;
				if (!s_Cache.TryGetValue(file, out o) || o == null) o = P_Make(file);
				if (o == null) continue;
				s_Cache[file] = o;
				if (systemTypeInstance.IsInstanceOfType(o)) return o;
			}
			return null;
		}
		/// <summary>
		/// Returns a new AsyncOperation and unloads nothing, so the cache keeps every asset loaded
		/// so far, unlike Unity, which frees the assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		internal static void P_Clear() { s_Cache.Clear(); }

		// the folders and the file name match without regard to case, as in Unity
		static List<string> P_Files(string path)
		{
			var r = new List<string>();
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] seg = path.Replace('\\', '/').Trim('/').Split('/');
			for (int i = 0; i < seg.Length - 1 && dir != null; i++)
			{
				string next = null;
				if (Directory.Exists(dir))
					foreach (string d in Directory.GetDirectories(dir))
						if (string.Equals(Path.GetFileName(d), seg[i], StringComparison.OrdinalIgnoreCase)) { next = d; if (Path.GetFileName(d) == seg[i]) break; }
				dir = next;
			}
			if (dir == null || !Directory.Exists(dir)) return r;
			string name = seg[seg.Length - 1];
			foreach (string f in Directory.GetFiles(dir))
				if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && Path.GetExtension(f) != ".meta") r.Add(f);
			r.Sort(StringComparer.Ordinal);
			return r;
		}
		static Object P_Make(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
			Object o = null;
			if (Array.IndexOf(s_Text, ext) >= 0) o = new TextAsset(File.ReadAllBytes(file));
			else if (ext == ".png")
			{
				Texture2D t = new Texture2D(1, 1);
				t.LoadImage(File.ReadAllBytes(file));
				o = t;
			}
			else if (ext == ".prefab") o = P_Asset(name, false);
			else if (ext == ".unity3d")
			{
				AssetBundle ab = new AssetBundle();
				GameObject main = P_Asset(name, true);
				main.m_Bundle = ab;
				ab.m_Main = main;
				o = ab;
			}
			else if (ext == ".ttf") o = new Font();
			else if (ext == ".rendertexture")
			{
				// an empty placeholder is 256x256; lines "m_Width: N" / "m_Height: N" set the size
				string txt = File.ReadAllText(file);
				o = new RenderTexture(P_Num(txt, "m_Width:", 256), P_Num(txt, "m_Height:", 256), 24, RenderTextureFormat.Default);
			}
			if (o != null) o.name = name;
			return o;
		}
		static int P_Num(string txt, string key, int def)
		{
			int i = txt.IndexOf(key, StringComparison.Ordinal);
			if (i < 0) return def;
			string rest = txt.Substring(i + key.Length).TrimStart();
			int n = 0;
			while (n < rest.Length && char.IsDigit(rest[n])) n++;
			return n > 0 ? int.Parse(rest.Substring(0, n), CultureInfo.InvariantCulture) : def;
		}
		// a placeholder prefab: an empty GameObject that is an asset, not a scene object; a placeholder model (or a
		// bundle's main asset) also has the MeshFilter (empty mesh) and MeshRenderer that a one-mesh model has in Unity
		static GameObject P_Asset(string name, bool model)
		{
			GameObject go = new GameObject(name);
			go.m_InScene = false;
			Engine.s_Objects.Remove(go);
			if (model)
			{
				go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
				go.AddComponent<MeshRenderer>();
			}
			return go;
		}
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
	}

	// Unload(false) keeps the objects instantiated from the bundle; Unload(true) destroys them too
	public sealed class AssetBundle : Object
	{
		internal GameObject m_Main;
		internal List<Object> m_Instances = new List<Object>();
		internal AssetBundle() { }
		public Object mainAsset { get { return m_Main; } }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in m_Instances) Object.Destroy(o);
				Object.Destroy(m_Main);
			}
			m_Instances.Clear();
			m_Main = null;
			Object.Destroy(this);
		}
	}

	// only a type here: nothing is downloaded
	public sealed class WWW { }

	public struct LayerMask
	{
		static string[] s_Names;
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		// Unity's built-in layers, then the names in ProjectSettings/TagManager.asset beside the program
		static string[] P_Names
		{
			get
			{
				if (s_Names != null) return s_Names;
				string[] n = new string[32];
				n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
				string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
				if (File.Exists(file))
				{
					bool inLayers = false;
					int i = 0;
					foreach (string line in File.ReadAllLines(file))
					{
						if (line.TrimEnd() == "  layers:") { inLayers = true; continue; }
						if (!inLayers) continue;
						if (!line.StartsWith("  - ")) break;
						string s = line.Substring(4).Trim();
						if (i < 32 && s.Length > 0) n[i] = s;
						i++;
					}
				}
				return s_Names = n;
			}
		}
		internal static void P_Clear() { s_Names = null; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(P_Names, layerName); }
	}

	// values are kept in memory for the run
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static T P_Get<T>(string key, T def) { object v; return s_Values.TryGetValue(key, out v) && v is T t ? t : def; }
		public static int GetInt(string key) { return P_Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return P_Get(key, defaultValue); }
		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static float GetFloat(string key) { return P_Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return P_Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static void DeleteAll() { s_Values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Screen
	{
		/// <summary>
		/// Always 1920 by 1080 in this stub, whatever the window or display, unlike Unity, which
		/// reports the current screen size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

}
