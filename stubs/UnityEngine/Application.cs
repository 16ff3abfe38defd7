// Plain stand-in for Unity's Application (scene loads through the host's registered scenes, quit request, system language).
using System.Globalization;

namespace UnityEngine
{
	public enum SystemLanguage { English, Japanese, Chinese, Russian, Vietnamese, Thai }

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public static class Application
	{
		public static string loadedLevelName => Engine.scene;
		public static bool isPlaying => true;
		public static void LoadLevel(string name) => Engine.nextScene = name;
		public static void Quit() => Engine.QuitRequested = true;

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			Engine.ops.Add(op);
			return op;
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ja": return SystemLanguage.Japanese;
					case "zh": return SystemLanguage.Chinese;
					case "ru": return SystemLanguage.Russian;
					case "vi": return SystemLanguage.Vietnamese;
					case "th": return SystemLanguage.Thai;
					// Any other culture gives English here, whereas Unity's enum has many more
					// languages and reports them.
					default: return SystemLanguage.English;
				}
			}
		}
	}
}
