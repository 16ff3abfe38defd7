// Plain stand-in for Unity's small services: LayerMask names, Debug (to stderr), ParticleSystem, Gizmos (editor only) and Social (never signed in).
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player" };
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
		public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class LocalUser
	{
		public bool authenticated => false;
		/// <summary>
		/// Authentication always fails at once here, calling back with false; in Unity the outcome
		/// comes from the platform's social service.
		/// </summary>
		public void Authenticate(Action<bool> callback) => callback(false);
	}

	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
	}
}
