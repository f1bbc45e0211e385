// Not a Unity API: the driver that plays the Unity player's part for the host and tests (frames, scenes,
// lifecycle messages, Invokes, coroutines, taps, keys, resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action<string> Print = Console.WriteLine;
		public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
		// Set by Application.Quit: the host ends when it sees it.
		public static bool QuitRequested;
		// Every Debug.LogError and every exception thrown by game code (the engine logs it and goes on, as Unity does).
		public static readonly List<string> Errors = new List<string>();

		sealed class Inv { public MonoBehaviour mb; public string name; public double at; public float rate; }
		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<(string path, Object asset)> resources = new List<(string, Object)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Inv> invokes = new List<Inv>();
		static readonly List<Object> destroys = new List<Object>();
		static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static int suspend, pendingScene = -1;
		static GameObject tapTarget, tapped;
		internal static int activeScene = -1, frame;
		internal static double now, realNow;
		internal static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
		internal static bool mouseUp;

		public static IEnumerable<GameObject> Objects => all.ToArray();

		public static void AddScene(string name, Action build) => scenes.Add((name, build));
		public static void LoadFirstScene(string name)
		{
			int i = SceneIndex(name);
			if (i < 0) throw new ArgumentException("unknown scene " + name);
			LoadNow(i);
		}
		public static void AddResource(string path, Object asset) => resources.Add((path, asset));
		public static GameObject ToPrefab(GameObject go) { MarkAsset(go); return go; }
		public static void PressKey(KeyCode key) => keysNext.Add(key);
		public static void Tap(GameObject go) => DoTapFrame(go, go.transform.position);
		public static void TapAt(Vector2 point) => DoTapFrame(FrontCollider(point)?.gameObject, point);

		static void DoTapFrame(GameObject go, Vector3 point)
		{
			Input.mousePosition = point;
			mouseUp = true;
			tapTarget = tapped = go;
			Frame();
			tapped = null;
		}

		public static void Frame()
		{
			frame++;
			// Every frame advances a fixed 1/30 s, whatever the wall clock does, while the Unity
			// player measures the time each frame really took.
			float dt = 1f / 30f;
			realNow += dt;
			Time.deltaTime = dt * Time.timeScale;
			now += Time.deltaTime;
			keysNow = keysNext; keysNext = new HashSet<KeyCode>();
			foreach (var mb in Behaviours()) if (mb.live && !mb.started && !mb.IsDead) { mb.started = true; Call(mb, "Start"); }
			if (tapTarget != null) { var t = tapTarget; tapTarget = null; DoTap(t); }
			foreach (var mb in Behaviours()) if (mb.live && mb.started && !mb.IsDead) Call(mb, "Update");
			RunInvokes();
			RunCoroutines();
			global::LeanTween.Advance(Time.deltaTime);
			AsyncOperation ready = null;
			foreach (var op in asyncOps)
			{
				// Loading progress is simulated here: each frame adds 0.3, up to 0.9. An operation
				// goes 0.3, 0.6, 0.9 over three frames and activates on the next frame that finds
				// allowSceneActivation set, while in Unity progress follows the real load.
				if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
				else if (op.allowSceneActivation && ready == null) ready = op;
			}
			foreach (var d in destroys.ToArray()) { destroys.Remove(d); DestroyNow(d); }
			if (ready != null) { asyncOps.Remove(ready); LoadNow(ready.sceneIndex); ready.progress = 1f; ready.isDone = true; }
			else if (pendingScene >= 0) { int i = pendingScene; pendingScene = -1; LoadNow(i); }
			mouseUp = false;
			keysNow.Clear();
			PlayerPrefs.Flush();
		}

		public static bool RunUntilIdle(float maxSeconds = 60f)
		{
			double end = realNow + maxSeconds;
			do Frame(); while (!Idle() && realNow < end - 1e-6 && !QuitRequested);
			return Idle();
		}

		static bool Idle() =>
			!coroutines.Any(c => !c.done && !c.owner.IsDead) && !invokes.Any(i => i.rate < 0 && !i.mb.IsDead)
			&& pendingScene < 0 && asyncOps.Count == 0 && !destroys.Any(d => d) && global::LeanTween.Count == 0
			&& !Behaviours().Any(mb => mb.live && !mb.started && !mb.IsDead);

		public static void Reset()
		{
			foreach (var g in all) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			all.Clear(); scenes.Clear(); resources.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); asyncOps.Clear();
			global::LeanTween.Clear();
			PlayerPrefs.Forget();
			suspend = 0; pendingScene = -1; activeScene = -1; frame = 0; now = realNow = 0;
			Time.timeScale = 1f; Time.deltaTime = 0f;
			keysNext.Clear(); keysNow.Clear(); mouseUp = false; tapTarget = null; Input.mousePosition = Vector3.zero;
			QuitRequested = false; Errors.Clear(); HostMap.Clear(); Print = Console.WriteLine;
		}

		// ---- scenes ----
		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
		internal static string SceneName(int i) => i >= 0 && i < scenes.Count ? scenes[i].name : "";
		internal static bool CheckScene(int i, string what)
		{
			if (i >= 0 && i < scenes.Count) return true;
			Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
			return false;
		}
		internal static void RequestLoad(int i) => pendingScene = i;
		internal static AsyncOperation RequestLoadAsync(int i) { var op = new AsyncOperation { sceneIndex = i }; asyncOps.Add(op); return op; }

		static void LoadNow(int i)
		{
			foreach (var g in all.ToArray()) if (g.transform.parent == null && !g.kept && !g.destroyed) DestroyNow(g);
			activeScene = i;
			suspend++;
			try { scenes[i].build(); } finally { suspend--; }
			foreach (var g in all.ToArray()) RefreshOne(g);
		}

		// ---- objects ----
		internal static void Register(GameObject go) => all.Add(go);
		internal static void MarkAsset(GameObject go)
		{
			go.isAsset = true; all.Remove(go);
			foreach (Transform c in go.transform) MarkAsset(c.gameObject);
		}
		internal static GameObject Find(string path)
		{
			bool rooted = path.StartsWith("/");
			var parts = path.TrimStart('/').Split('/');
			foreach (var g in all)
			{
				if (!g.activeInHierarchy) continue;
				Transform t = g.transform; bool ok = true;
				for (int i = parts.Length - 1; i >= 0 && ok; i--) { if (t is null || t.gameObject.name != parts[i]) ok = false; else t = t.parent; }
				if (ok && (!rooted || t is null)) return g;
			}
			return null;
		}

		// Awake on first activation, OnEnable/OnDisable as the object's state changes; deferred while a scene is built.
		internal static void Refresh(GameObject go, bool recursive)
		{
			if (suspend > 0 || go.isAsset || go.destroyed) return;
			RefreshOne(go);
			if (recursive) foreach (Transform c in go.transform) Refresh(c.gameObject, true);
		}
		static void RefreshOne(GameObject go)
		{
			if (go.isAsset || go.destroyed) return;
			foreach (var c in go.comps.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (go.activeInHierarchy && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
				bool want = go.activeInHierarchy && !mb.IsDead;
				if (want && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
				else if (!want && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
				if (!go.activeInHierarchy) StopCoroutines(mb);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			var l = new List<MonoBehaviour>();
			foreach (var g in all) if (g.activeInHierarchy) foreach (var c in g.comps) if (c is MonoBehaviour mb) l.Add(mb);
			return l;
		}

		internal static void QueueDestroy(Object o) { if (o) destroys.Add(o); }
		static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				var tree = new List<GameObject>();
				void Collect(GameObject x) { tree.Add(x); foreach (Transform c in x.transform) Collect(c.gameObject); }
				Collect(g);
				foreach (var x in tree) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour mb) EndBehaviour(mb);
				g.transform.parent?.children.Remove(g.transform);
				foreach (var x in tree) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; all.Remove(x); }
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) EndBehaviour(mb);
				c.destroyed = true; c.gameObject.comps.Remove(c);
			}
			else o.destroyed = true;
		}
		static void EndBehaviour(MonoBehaviour mb)
		{
			if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
			if (mb.awoken) Call(mb, "OnDestroy");
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type t, string name, bool withArg)
		{
			var key = (t, name, withArg);
			if (methods.TryGetValue(key, out var m)) return m;
			for (var ty = t; ty != null && m == null; ty = ty.BaseType)
				foreach (var x in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length == (withArg ? 1 : 0)) { m = x; break; }
			if (m == null && withArg) m = FindMethod(t, name, false);
			return methods[key] = m;
		}
		static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}
		internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		static void Call(MonoBehaviour mb, string name)
		{
			var m = FindMethod(mb.GetType(), name, false);
			if (m == null) return;
			if (Invoke(mb, m, null) is IEnumerator routine) StartCoroutine(mb, routine);
		}
		internal static void Send(GameObject go, string name, object arg, bool withArg)
		{
			bool any = false;
			foreach (var c in go.comps.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				var m = FindMethod(mb.GetType(), name, withArg);
				if (m != null) { any = true; Invoke(mb, m, arg); }
			}
			if (!any) Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		static void DoTap(GameObject go)
		{
			if (!go || !go.activeInHierarchy) return;
			var btn = go.GetComponent<UI.Button>();
			// A tapped Button gets onClick called directly, with no EventSystem raycast, so an
			// object in front of it does not block the tap as it would in Unity.
			if (btn != null) { try { btn.onClick.Invoke(); } catch (Exception e) { LogException(e); } return; }
			var mbs = go.GetComponents<MonoBehaviour>().Where(m => m.live).ToArray();
			// All four mouse messages run in the single tap frame, while Unity sends OnMouseDown
			// when the button goes down, OnMouseDrag on each frame it is held and OnMouseUp on
			// release.
			foreach (var name in new[] { "OnMouseDown", "OnMouseDrag", "OnMouseUp", "OnMouseUpAsButton" })
				foreach (var mb in mbs) if (!mb.IsDead) Call(mb, name);
		}

		// Front-most active collider at a point: lowest z first, then highest sortingOrder, then the newest.
		// During Tap(go) the tapped object's own collider counts as the front-most.
		internal static Collider2D FrontCollider(Vector2 p)
		{
			Collider2D best = null; float bz = 0; int bo = 0;
			foreach (var g in all)
			{
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.comps)
				{
					// Only BoxCollider2D is hit-tested, as an axis-aligned box of size times
					// lossyScale centred on the object's position, ignoring rotation and offset;
					// Unity tests every 2D collider shape and takes its rotation into account.
					if (!(c is BoxCollider2D box) || box.destroyed) continue;
					Vector3 s = Vector3.Scale(g.transform.lossyScale, box.size), pos = g.transform.position;
					if (Math.Abs(p.x - pos.x) > Math.Abs(s.x) / 2 || Math.Abs(p.y - pos.y) > Math.Abs(s.y) / 2) continue;
					if (g == tapped) return box;
					var r = g.GetComponent<Renderer>(); int o = r != null ? r.sortingOrder : 0;
					if (best == null || pos.z < bz || (pos.z == bz && o >= bo)) { best = box; bz = pos.z; bo = o; }
				}
			}
			return best;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate) => invokes.Add(new Inv { mb = mb, name = name, at = now + time, rate = rate });
		internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.mb == mb && (name == null || i.name == name));
		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.mb.IsDead) { invokes.Remove(inv); continue; }
				if (inv.at > now + 1e-6) continue;
				if (inv.rate < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.rate, 1e-4f);
				var m = FindMethod(inv.mb.GetType(), inv.name, false);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.name + " couldn't be called.");
				else Invoke(inv.mb, m, null);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = mb, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (var c in coroutines) if (c.owner == (object)mb) c.done = true;
		}
		static void Step(Coroutine c)
		{
			c.lastFrame = frame;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more || c.done) { c.done = true; return; }
			object y = c.routine.Current;
			if (y is IEnumerator inner) y = StartCoroutine(c.owner, inner);
			if (y is WaitForSeconds w) c.until = now + w.seconds;
			c.wait = y;
		}
		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return now + 1e-6 >= c.until;
				case Coroutine inner: return inner.done;
				case AsyncOperation op: return op.isDone;
				case WWW www: www.Wait(); return true;
				default: return true;
			}
		}
		static void RunCoroutines()
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.IsDead) { c.done = true; continue; }
				if (c.lastFrame != frame && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- Instantiate: deep copy; references inside the copied tree point at the copies ----
		internal static T Clone<T>(T original, Vector3? pos, Quaternion? rot) where T : Object
		{
			var src = original as GameObject ?? (original as Component)?.gameObject;
			// Only a GameObject or a Component can be copied here; Unity's Instantiate also copies
			// other objects such as a ScriptableObject or a Material, which throw here.
			if (src == null) throw new NotSupportedException("Instantiate of " + typeof(T).Name);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			suspend++;
			try
			{
				copy = CopyTree(src, null, map);
				foreach (var kv in map.ToArray())
					if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, sc.GetType(), map, 0);
				copy.name = src.name + "(Clone)";
				copy.transform.position = pos ?? src.transform.position;
				copy.transform.eulerAngles = rot.HasValue ? rot.Value.eulerAngles : src.transform.eulerAngles;
			}
			finally { suspend--; }
			Refresh(copy, true);
			return (T)map[original];
		}
		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var d = new GameObject(s.name) { tag = s.tag, active = s.active };
			map[s] = d; map[s.transform] = d.transform;
			d.transform.localPosition = s.transform.localPosition;
			d.transform.localEulerAngles = s.transform.localEulerAngles;
			d.transform.localScale = s.transform.localScale;
			if (parent != null) d.transform.SetParent(parent, false);
			foreach (var c in s.comps)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = d;
				d.comps.Add(n); map[c] = n;
			}
			foreach (Transform ch in s.transform) CopyTree(ch.gameObject, d.transform, map);
			return d;
		}
		// Unity copies serialized fields: public or [SerializeField] ones of game types; engine types keep all their state.
		static void CopyFields(object s, object d, Type t, Dictionary<object, object> map, int depth)
		{
			for (var ty = t; ty != null && ty != typeof(MonoBehaviour) && ty != typeof(Component) && ty != typeof(object); ty = ty.BaseType)
			{
				bool engine = ty.Namespace != null && ty.Namespace.StartsWith("UnityEngine");
				foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || !engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
					f.SetValue(d, CopyValue(f.GetValue(s), map, depth));
				}
			}
		}
		static bool Serializable(Type t) => t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)
			|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || PlainSerializable(t);
		static bool PlainSerializable(Type t) => t.IsSerializable && !(t.Namespace ?? "").StartsWith("System") || (t.Namespace ?? "").StartsWith("UnityEngine");
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case ValueType _: return v;
				case Delegate del:
					return Delegate.Combine(del.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out var tm)
						? Delegate.CreateDelegate(x.GetType(), tm, x.Method) : x).ToArray());
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
					return na;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) nl.Add(CopyValue(x, map, depth));
					return nl;
			}
			var t = v.GetType();
			if (depth >= 10 || !PlainSerializable(t)) return v;
			var n = RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, n, t, map, depth + 1);
			return n;
		}

		// ---- resources ----
		internal static T LoadResource<T>(string path) where T : Object
		{
			foreach (var r in resources) if (r.path == path && r.asset is T t) return t;
			return null;
		}
		internal static T[] LoadAllResources<T>(string folder) where T : Object
		{
			folder = folder.TrimEnd('/');
			return resources.Where(r => (r.path == folder || r.path.StartsWith(folder + "/")) && r.asset is T).Select(r => (T)r.asset).ToArray();
		}
	}
}
