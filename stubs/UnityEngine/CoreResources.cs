// Stand-in for UnityEngine's Resources and TextAsset: files under Resources/ next to the program, else blank placeholder prefabs (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public byte[] bytes { get { return data; } }
		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			if (!cache.TryGetValue(path, out o) || o == null)
			{
				o = LoadFile(path);
				if (o == null) o = MakePrefab(path);
				cache[path] = o;
			}
			return o;
		}

		static Object LoadFile(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(file) != name || file.EndsWith(".meta")) continue;
				// Every matching file becomes a TextAsset here, whatever its type; Unity loads
				// images, audio and other files as their own asset types.
				TextAsset t = new TextAsset();
				t.name = name;
				t.data = File.ReadAllBytes(file);
				return t;
			}
			return null;
		}

		// A blank placeholder prefab (an asset, not in the scene), set up by Engine.prefabs[path] if present.
		static GameObject MakePrefab(string path)
		{
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
			go.placeholder = true;
			Action<GameObject> setup;
			if (Engine.prefabs.TryGetValue(path, out setup))
			{
				Engine.buildingAsset++;
				try { setup(go); }
				finally { Engine.buildingAsset--; }
			}
			return go;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(cache))
				if (ReferenceEquals(kv.Value, assetToUnload)) cache.Remove(kv.Key);
		}

		/// <summary>
		/// This stub's version has an empty body and returns nothing; Unity's version unloads
		/// assets that are no longer referenced and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
