// Plain stand-in for Unity's Time and Screen (frame times set by the host's loop; a fixed 960x640 screen unless the host sets it).
namespace UnityEngine
{
	public static class Time
	{
		internal static double t, ut;
		public static float time => (float)t;
		public static float unscaledTime => (float)ut;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}
}
