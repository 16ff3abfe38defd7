// Plain stand-in for Unity's Resources and asset types (host-registered prefabs, else text files under Resources/ beside the assembly).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object { public string text; }
	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

	public class Sprite : Object { }

	public static class Resources
	{
		public static Object Load(string path)
		{
			if (Engine.prefabs.TryGetValue(path, out var prefab)) return prefab;
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			// Any matching file loads as a TextAsset whatever its extension; Unity returns the
			// asset's imported type.
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}
}
