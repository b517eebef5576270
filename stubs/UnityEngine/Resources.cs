// Stand-in for Unity's asset loading (headless engine replacement): Resources reads the Resources
// folder beside the program (text, images, sounds), WWW downloads file:// and http:// URLs, and
// the yield instructions coroutines wait on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Headless;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] images = { ".png", ".jpg", ".jpeg" };
		static readonly string[] sounds = { ".wav", ".ogg", ".mp3" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		static Object Load(string path, Type type)
		{
			string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? string.Empty);
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(path);
			foreach (string file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem).OrderBy(f => f))
			{
				Object asset = LoadFile(file, type == typeof(Sprite));
				if (type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		/// <summary>Images are Texture2D (or Sprite when asked), sounds AudioClip, anything else TextAsset; each loaded once.</summary>
		static Object LoadFile(string file, bool sprite)
		{
			string key = file + (sprite ? "#sprite" : string.Empty);
			if (cache.TryGetValue(key, out Object cached)) return cached;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			Object asset;
			if (images.Contains(ext))
			{
				if (sprite)
				{
					Texture2D tex = (Texture2D)LoadFile(file, false);
					asset = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				}
				else asset = Texture2D.FromImage(File.ReadAllBytes(file));
			}
			else if (sounds.Contains(ext)) asset = AudioClip.FromSound(name, File.ReadAllBytes(file));
			else asset = new TextAsset(File.ReadAllText(file));
			asset.name = name;
			cache[key] = asset;
			return asset;
		}

		public static Object[] LoadAll(string path)
		{
			string dir = Path.Combine(Engine.ResourcesPath, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f).Select(f => LoadFile(f, false)).ToArray();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Engine.Routine routine;
		internal Coroutine(Engine.Routine routine) { this.routine = routine; }
	}

	/// <summary>A download that completes in the background; a coroutine yielding it resumes when done.</summary>
	public class WWW
	{
		static readonly HttpClient http = new HttpClient();
		readonly Task task;
		byte[] data = new byte[0];
		string err;
		Texture2D tex;

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => Fetch(url));
		}

		async Task Fetch(string address)
		{
			try
			{
				Uri uri = new Uri(address);
				if (uri.IsFile) data = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using (HttpResponseMessage resp = await http.GetAsync(uri))
					{
						if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						else data = await resp.Content.ReadAsByteArrayAsync();
					}
				}
			}
			catch (Exception e) { err = e.Message; }
		}

		public string url { get; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { task.Wait(); return err; } }
		public byte[] bytes { get { task.Wait(); return data; } }
		/// <summary>
		/// The texture is decoded once and the same object comes back on every later read, unlike
		/// Unity, which creates a new texture each time this property is read.
		/// </summary>
		public Texture2D texture { get { task.Wait(); return tex ?? (tex = Texture2D.FromImage(data)); } }
	}
}
