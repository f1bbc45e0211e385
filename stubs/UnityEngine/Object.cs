// Stand-in for Unity's object model: Object, GameObject, Component, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string mName;
		internal bool destroyed;
		public virtual string name { get => mName; set => mName = value; }
		internal virtual bool IsDead => destroyed;
		static bool Dead(Object o) => o is null || o.IsDead;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object ob ? this == ob : o is null && IsDead;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// This stub gives the bare name, while Unity's ToString appends the type in parentheses.
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object o) => Engine.QueueDestroy(o);
		public static void DontDestroyOnLoad(Object o)
		{
			var go = o is Component c ? c.gameObject : o as GameObject;
			// For a child, this stub marks its root as kept; Unity accepts only root objects here
			// and warns for others.
			if (go != null) go.transform.root.gameObject.kept = true;
		}
		public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, position, rotation);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, isAsset, kept;
		internal readonly List<Component> comps = new List<Component>();
		public Transform transform { get; }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			Engine.Register(this);
		}
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this, true);
		}
		/// <summary>
		/// An undefined tag just gives false in this stub, while Unity reports that the tag is not
		/// defined.
		/// </summary>
		public bool CompareTag(string t) => tag == t;
		public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default; }
		public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			Engine.Refresh(this, false);
			return c;
		}
		public static GameObject Find(string name) => Engine.Find(name);
		public void SendMessage(string method) => Engine.Send(this, method, null, false);
		public void SendMessage(string method, object value) => Engine.Send(this, method, value, true);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal override bool IsDead => destroyed || gameObject == null || gameObject.destroyed;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public bool CompareTag(string t) => gameObject.tag == t;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public void SendMessage(string method) => gameObject.SendMessage(method);
		public void SendMessage(string method, object value) => gameObject.SendMessage(method, value);
	}

	// Hierarchy math without rotation of children: world = parent world + parent lossyScale x local;
	// world euler angles = parent's + local.
	public class Transform : Component, IEnumerable
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lpos, lscale = Vector3.one, leuler;

		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		static float Norm(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
		static Vector3 Norm(Vector3 e) => new Vector3(Norm(e.x), Norm(e.y), Norm(e.z));

		public Vector3 localPosition { get => lpos; set => lpos = value; }
		public Vector3 position
		{
			get => mParent == null ? lpos : mParent.position + Vector3.Scale(mParent.lossyScale, lpos);
			set
			{
				if (mParent == null) { lpos = value; return; }
				Vector3 d = value - mParent.position, s = mParent.lossyScale;
				lpos = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}
		public Vector3 localScale { get => lscale; set => lscale = value; }
		public Vector3 lossyScale => mParent == null ? lscale : Vector3.Scale(mParent.lossyScale, lscale);
		public Vector3 localEulerAngles { get => leuler; set => leuler = Norm(value); }
		public Vector3 eulerAngles
		{
			get => mParent == null ? leuler : Norm(mParent.eulerAngles + leuler);
			set => leuler = Norm(mParent == null ? value : value - mParent.eulerAngles);
		}
		public Quaternion localRotation { get => Quaternion.Euler(leuler); set => localEulerAngles = value.eulerAngles; }
		public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }
		public void Rotate(Vector3 eulers) => localEulerAngles = leuler + eulers;

		public Transform parent { get => mParent; set => SetParent(value, true); }
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == mParent) return;
			Vector3 pos = position, sc = lossyScale, eu = eulerAngles;
			mParent?.children.Remove(this);
			mParent = p;
			if (p != null) { p.children.Add(this); if (p.gameObject.isAsset) Engine.MarkAsset(gameObject); }
			if (worldPositionStays)
			{
				position = pos; eulerAngles = eu;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				lscale = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
			}
			Engine.Refresh(gameObject, true);
		}
		public Transform root => mParent == null ? this : mParent.root;
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
