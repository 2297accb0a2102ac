// Stand-in for Unity's assets and their players (Material, MeshRenderer, AudioClip, AudioSource)
// and PlayerPrefs. Audio plays nothing: each Play is recorded, for the example to print.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color;
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		/// <summary>Every Play so far: the source's object, the clip and the volume.</summary>
		public static List<string> played = new List<string>();
		public AudioClip clip;
		public float volume = 1;

		public void Play()
		{
			played.Add(name + ": " + (clip == null ? "?" : clip.name) + " at " + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	/// <summary>Kept in a file, one "key=value" a line; PLAYERPREFS_FILE names it.</summary>
	public static class PlayerPrefs
	{
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "boardgame", "playerprefs.txt");

		static Dictionary<string, string> Load()
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			if(File.Exists(path))
				foreach(string line in File.ReadAllLines(path))
				{
					int i = line.IndexOf('=');
					if(i > 0) d[line.Substring(0, i)] = line.Substring(i + 1);
				}
			return d;
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Load().TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, string> d = Load();
			d[key] = value.ToString();
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, string> kv in d) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}
}
