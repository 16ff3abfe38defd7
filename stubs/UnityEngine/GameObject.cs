// Plain stand-in for Unity's GameObject (components, active state, tag, layer, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, asset, keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
			if (Engine.prefabDepth > 0) asset = true;
			else Engine.all.Add(this);
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.p == null || transform.p.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			Engine.Changed(this, was);
		}

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

		public T GetComponentInChildren<T>() => Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).FirstOrDefault();

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour b && Engine.Live(this)) Engine.Wake(new List<MonoBehaviour> { b });
			return c;
		}

		/// <summary>
		/// This is silent when no component has the method, whereas Unity's default SendMessage
		/// logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in comps.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
		}
	}
}
