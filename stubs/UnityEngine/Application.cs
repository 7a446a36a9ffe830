// Stands in for Unity's engine: time, screen, input, levels, saved settings, assets and the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Writable fields here; in Unity both are read-only properties set by the engine.
		/// </summary>
		public static float time;
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;

		/// <summary>
		/// Takes effect at once here; Unity applies a resolution change only after the current
		/// frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		P = 112
	}

	public enum TouchPhase
	{
		Began
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		internal static readonly List<KeyCode> keys = new List<KeyCode>();

		public static Touch[] touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		public static int loadedLevel = -1;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Host.LoadLevel(name);
		}

		public static void LoadLevel(int index)
		{
			Host.LoadLevel(index);
		}
	}

	/// <summary>Kept in memory for the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return sValues.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key)
		{
			return Get(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			sValues[key] = value;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetFloat(string key, float value)
		{
			sValues[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			sValues[key] = value;
		}

		public static bool HasKey(string key)
		{
			return sValues.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			sValues.Clear();
		}
	}

	/// <summary>Assets are files under Assets/ of the nearest folder, from the working directory up, that holds one.</summary>
	public static class Resources
	{
		static Object Asset(string path)
		{
			for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
			{
				if (!Directory.Exists(Path.Combine(d.FullName, "Assets")))
					continue;
				string file = Path.Combine(d.FullName, path);
				if (!File.Exists(file))
					return null;
				Object asset;
				switch (Path.GetExtension(file).ToLowerInvariant())
				{
					// Only an empty object named after the file is made; the file's data is never
					// read, unlike Unity, which loads it.
					case ".wav": asset = new AudioClip(); break;
					case ".guiskin": asset = new GUISkin(); break;
					case ".png":
					case ".psd": asset = new Texture2D(); break;
					default: return null;
				}
				asset.name = Path.GetFileNameWithoutExtension(file);
				return asset;
			}
			return null;
		}

		/// <summary>The asset at Assets/Resources/path.*, or null.</summary>
		public static Object Load(string path)
		{
			// Only Assets/Resources and these four extensions are searched; Unity searches every
			// Resources folder for any supported asset file.
			foreach (string ext in new string[] { ".wav", ".png", ".psd", ".guiskin" })
			{
				Object asset = Asset("Assets/Resources/" + path + ext);
				if (asset != null)
					return asset;
			}
			return null;
		}

		/// <summary>The asset of that type at that path, or null.</summary>
		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			Object asset = Asset(assetPath);
			return type.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] types;

		public RequireComponent(Type type)
		{
			types = new Type[] { type };
		}

		public RequireComponent(Type type, Type type2)
		{
			types = new Type[] { type, type2 };
		}
	}
}
