// Plain stand-in for Unity's Component, Behaviour and MonoBehaviour (messages, Invoke, coroutines).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		public Rigidbody rigidbody => go.GetComponent<Rigidbody>();
		public Collider collider => go.GetComponent<Collider>();
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool en = true;

		public bool enabled
		{
			get => en;
			set
			{
				if (en == value) return;
				en = value;
				if (!(this is MonoBehaviour b) || !Engine.Live(go)) return;
				if (value) Engine.Wake(new List<MonoBehaviour> { b });
				else if (b.on)
				{
					b.on = false;
					Engine.Call(b, "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled => en && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, on, started;

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.t + time));
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.b, this));

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine not started: " + name + " is inactive");
				return null;
			}
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true;
			Engine.coroutines.Remove(routine);
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Engine.coroutines.Where(c => ReferenceEquals(c.owner, this)).ToList()) StopCoroutine(c);
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}
}
