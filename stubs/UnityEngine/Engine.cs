// Plain stand-in for Unity's player loop, driven by the host: scenes, prefabs, frames, messages, coroutines, invokes, input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<(MonoBehaviour b, string name, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> ops = new List<AsyncOperation>();
		static readonly List<(Object o, double due)> doomed = new List<(Object, double)>();
		internal static int prefabDepth, frame;
		internal static bool building;
		internal static string scene = "", nextScene;
		static double fixedAcc;
		public static bool QuitRequested;

		public static IEnumerable<GameObject> Roots => all.Where(g => g.transform.p == null).ToList();

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void LoadScene(string name)
		{
			nextScene = null;
			foreach (var g in Roots.Where(g => !g.keep)) DestroyNow(g);
			scene = name;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			Wake(Behaviours(Roots));
		}

		public static GameObject Prefab(string path, Action<GameObject> build)
		{
			prefabDepth++;
			var root = path == null ? new GameObject() : new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			try { build?.Invoke(root); }
			finally { prefabDepth--; }
			if (path != null) prefabs[path] = root;
			return root;
		}

		public static void Frame(float dt = 1 / 60f)
		{
			frame++;
			Time.ut += Time.unscaledDeltaTime = dt;
			float scaled = Time.deltaTime = dt * Time.timeScale;
			Time.t += scaled;
			Each(null);
			fixedAcc += scaled;
			while (fixedAcc >= Time.fixedDeltaTime - 1e-5)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = scaled;
			Each("Update");
			foreach (var i in invokes.Where(i => i.due <= Time.t + 1e-4).OrderBy(i => i.due).ToList())
			{
				invokes.Remove(i);
				if (i.b) Call(i.b, i.name);
			}
			Resume(false);
			Each("LateUpdate");
			Resume(true);
			for (var due = Due(); due.Count > 0; due = Due()) due.ForEach(d => { doomed.Remove(d); DestroyNow(d.o); });
			foreach (var op in ops.ToList())
			{
				// Progress rises by a fixed 0.3 per Frame, whatever the scene, so an async load
				// with activation allowed finishes on its third Frame (0.3, 0.6, then clamped to
				// 0.9).
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
				if (!op.allowSceneActivation || op.progress < 0.9f) continue;
				ops.Remove(op);
				op.progress = 1;
				op.isDone = true;
				nextScene = op.scene;
			}
			if (nextScene != null) LoadScene(nextScene);
			Input.keys.Clear();
			Input.touches.Clear();
		}

		public static void Run(float seconds, float dt = 1 / 60f)
		{
			for (int n = (int)Math.Ceiling(seconds / dt - 1e-4); n > 0; n--) Frame(dt);
		}

		public static void PressKey(KeyCode key) => Input.keys.Add(key);

		public static void Touch(Vector2 screenPos, TouchPhase phase) =>
			Input.touches.Add(new UnityEngine.Touch { position = screenPos, phase = phase, fingerId = Input.touches.Count });

		public static void Collide(GameObject a, GameObject b) => Physics.Contact(a, a.GetComponent<Collider>(), b, b.GetComponent<Collider>());

		public static GameObject Find(string name) => Roots.SelectMany(Tree).FirstOrDefault(g => g.name == name);

		public static void Reset()
		{
			foreach (var g in Roots) DestroyNow(g);
			all.Clear(); invokes.Clear(); coroutines.Clear(); ops.Clear(); doomed.Clear();
			Physics.touching.Clear(); Input.keys.Clear(); Input.touches.Clear();
			scene = "";
			nextScene = null;
			building = QuitRequested = false;
			prefabDepth = 0;
			Time.timeScale = 1;
			Time.t = Time.ut = fixedAcc = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 0;
		}

		internal static bool Live(GameObject g) => !g.asset && !g.destroyed && !building;

		internal static void Changed(GameObject g, bool was)
		{
			if (!Live(g) || was == g.activeInHierarchy) return;
			var list = Behaviours(new[] { g });
			if (was) Sleep(list);
			else Wake(list);
		}

		internal static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(t => Tree(t.gameObject)));

		internal static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> roots) =>
			roots.SelectMany(Tree).SelectMany(g => g.comps.OfType<MonoBehaviour>()).OrderBy(b => b.id).ToList();

		internal static void Wake(List<MonoBehaviour> list)
		{
			foreach (var b in list)
			{
				if (b.destroyed || !b.go.activeInHierarchy) continue;
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
				if (b.en && !b.on && !b.destroyed && b.go.activeInHierarchy)
				{
					b.on = true;
					Call(b, "OnEnable");
				}
			}
		}

		static void Sleep(List<MonoBehaviour> list)
		{
			foreach (var b in list)
			{
				b.StopAllCoroutines();
				if (!b.on) continue;
				b.on = false;
				Call(b, "OnDisable");
			}
		}

		static void Each(string message)
		{
			foreach (var g in all.ToArray())
				foreach (var c in g.comps.ToArray())
					if (c is MonoBehaviour b && b.on && !b.destroyed)
					{
						if (!b.started)
						{
							b.started = true;
							Call(b, "Start");
							if (!b.on || b.destroyed) continue;
						}
						if (message != null) Call(b, message);
					}
		}

		internal static void Call(MonoBehaviour b, string name, object arg = null)
		{
			var key = (b.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
			{
				for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return;
			try
			{
				if (m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator e) b.StartCoroutine(e);
			}
			catch (Exception ex)
			{
				Debug.LogError(ex is TargetInvocationException t ? t.InnerException : ex);
			}
		}

		static void Resume(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner)
				{
					c.owner.StopCoroutine(c);
					continue;
				}
				var w = c.wait;
				bool ready = endOfFrame ? w is WaitForEndOfFrame
					: !(w is WaitForEndOfFrame) && c.frame < frame && (w is WaitForSeconds ? Time.t >= c.until - 1e-4 : w is Coroutine o ? o.done : !(w is AsyncOperation a) || a.isDone);
				if (ready) Step(c);
			}
		}

		internal static void Step(Coroutine c)
		{
			while (!c.done && c.stack.Count > 0)
			{
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogError(ex);
					break;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				if (e.Current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.wait = e.Current;
				c.frame = frame;
				if (c.wait is WaitForSeconds s) c.until = Time.t + s.seconds;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void Destroy(Object o, float t)
		{
			if (!(o is null)) doomed.Add((o, Time.t + t));
		}

		static List<(Object o, double due)> Due() => doomed.Where(d => d.due <= Time.t + 1e-4).ToList();

		static void DestroyNow(Object o)
		{
			// Destroying a Transform is silently ignored here, whereas Unity logs an error and
			// asks for the GameObject to be destroyed instead.
			if (o.destroyed || o is Transform) return;
			if (o is GameObject g)
			{
				var list = Behaviours(new[] { g });
				Sleep(list);
				foreach (var b in list)
					if (b.awoken) Call(b, "OnDestroy");
				g.transform.p?.children.Remove(g.transform);
				g.transform.p = null;
				foreach (var x in Tree(g).ToList())
				{
					x.destroyed = true;
					all.Remove(x);
					x.comps.ForEach(c => c.destroyed = true);
				}
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b)
				{
					Sleep(new List<MonoBehaviour> { b });
					if (b.awoken) Call(b, "OnDestroy");
				}
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}
	}
}
