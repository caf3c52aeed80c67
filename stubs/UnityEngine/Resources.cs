// Stand-in for UnityEngine.Resources and PlayerPrefs. Text assets are the files under the game's
// Assets/Resources folder (copied beside the build); prefabs are what the host registers; art the
// repository lacks comes back as a blank placeholder named after its path. PlayerPrefs keeps its
// strings in a JSON file whose path is a setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Texture));
		}

		public static Object Load(string path, Type type)
		{
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab;
				return Engine.prefabs.TryGetValue(path, out prefab) ? prefab.components.FirstOrDefault(type.IsInstanceOfType) : null;
			}
			Object placeholder;
			if (!placeholders.TryGetValue(path, out placeholder))
			{
				placeholder = (Object)Activator.CreateInstance(type);
				placeholder.name = path;
				placeholders[path] = placeholder;
			}
			return placeholder;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return LoadAll(path, typeof(T)).Cast<T>().ToArray();
		}

		static IEnumerable<Object> LoadAll(string path, Type type)
		{
			string folder = Path.Combine(root, path);
			if (type != typeof(TextAsset) || !Directory.Exists(folder))
				return new Object[0];
			return Directory.GetFiles(folder).Where(f => !f.EndsWith(".meta")).OrderBy(f => f).Select(f =>
			{
				TextAsset asset = new TextAsset();
				asset.name = Path.GetFileNameWithoutExtension(f);
				asset.text = File.ReadAllText(f);
				return (Object)asset;
			}).ToArray();
		}
	}

	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.json";
		static string loadedPath;
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (loadedPath != path)
				{
					loadedPath = path;
					values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			File.WriteAllText(path, JsonConvert.SerializeObject(Values));
		}
	}
}
