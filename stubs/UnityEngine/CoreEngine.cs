// Stand-in for the Unity player loop: scenes, frames, lifecycle messages, coroutines, Invoke, Destroy, Instantiate (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs a headless player loop. Scenes are registered builders loaded by name. Each Step
	/// advances Time by dt and calls pending Start methods, then Update, then resumes coroutines,
	/// fires due Invokes, steps physics and performs due Destroys. Messages are found by reflection
	/// and cached per type, name and argument type. Script exceptions are recorded in errors rather
	/// than thrown to the caller. Instantiate copies a whole hierarchy and redirects references
	/// into it to the copies.
	/// </summary>
	public static class Engine
	{
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
		public static List<Exception> errors = new List<Exception>();	// exceptions thrown by scripts (also printed to stderr)

		internal static List<GameObject> objects = new List<GameObject>();		// scene objects, in creation order
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static int buildingAsset;	// > 0 while Engine.prefabs builds a prefab: new objects belong to it
		const double Eps = 1e-5;

		internal class Invocation { public MonoBehaviour mb; public string name; public double due; public int frame; }

		// ---- scenes and frames ----
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Report(new ArgumentException("Scene '" + name + "' is not registered")); return; }
			// The load happens at once: old roots without keep are destroyed and the builder runs
			// inside this call, whereas Unity completes a scene load on the next frame.
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
			build();
		}

		public static void Step(float dt)
		{
			Time.deltaTime = dt;
			Time.now += dt;
			Time.frameCount++;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start", null); }
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && mb.started) Call(mb, "Update", null);
			RunCoroutines();
			RunInvokes();
			// Here physics steps after Update and coroutines; in Unity, FixedUpdate and the
			// physics step come before Update within a frame.
			Physics.Simulate(dt);
			double now = Time.now + Eps;
			List<KeyValuePair<Object, double>> due = destroys.FindAll(d => d.Value <= now);
			destroys.RemoveAll(d => d.Value <= now);
			foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
		}

		public static void Run(float seconds, float step = 0.02f)
		{
			double end = Time.now + seconds - 1e-6;
			while (Time.now < end) Step(step);
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed) Call(mb, "OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			errors.Clear();
			Resources.cache.Clear();
			PlayerPrefs.data = null;
			Application.lastOpenURL = null;
			Time.now = 0;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
		}

		/// <summary>Whether a script that runs has not had its Start yet.</summary>
		public static bool StartsPending() { return behaviours.Exists(mb => Runs(mb) && !mb.started); }

		public static List<GameObject> Roots() { return objects.FindAll(go => go.transform.parent == null && go.activeSelf); }

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabledField && mb.go.activeInHierarchy; }

		internal static void Report(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e.ToString());
		}

		// ---- messages: the most derived declaration, public or not, with 0 or 1 parameter ----
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo FindMethod(Type type, string name, Type valueType)
		{
			bool withValue = valueType != null;
			string key = type.FullName + "/" + name + "/" + valueType;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				MethodInfo zero = null, one = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (n == 0) zero = m;
					else if (n == 1 && (one == null || m.GetParameters()[0].ParameterType.IsAssignableFrom(valueType))) one = m;
				}
				found = withValue && one != null ? one : (zero ?? one);
			}
			methods[key] = found;
			return found;
		}

		// Calls the message; a returned IEnumerator runs as a coroutine. False when there is no such method.
		internal static bool Call(MonoBehaviour mb, string name, object value)
		{
			object result;
			bool found = Invoke(mb, name, value, out result);
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine, null);
			return found;
		}

		internal static object CallForResult(MonoBehaviour mb, string name, object value)
		{
			object result;
			Invoke(mb, name, value, out result);
			return result;
		}

		static bool Invoke(MonoBehaviour mb, string name, object value, out object result)
		{
			result = null;
			MethodInfo m = FindMethod(mb.GetType(), name, value == null ? null : value.GetType());
			if (m == null) return false;
			int n = m.GetParameters().Length;
			if (n == 1 && value == null)
			{
				Console.Error.WriteLine("Failed to call function " + name + " of class " + mb.GetType().Name + ". Calling function " + name + " with no parameters but the function requires 1.");
				return true;
			}
			try { result = m.Invoke(mb, n == 0 ? null : new object[] { value }); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return true;
		}

		// ---- lifecycle ----
		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
			if (mb.enabledField && !mb.destroyed && mb.go.activeInHierarchy) Enable(mb);
		}
		internal static void Enable(MonoBehaviour mb)
		{
			if (mb.onEnabled) return;
			mb.onEnabled = true;
			Call(mb, "OnEnable", null);
		}
		internal static void Disable(MonoBehaviour mb)
		{
			if (!mb.onEnabled) return;
			mb.onEnabled = false;
			Call(mb, "OnDisable", null);
		}

		// After a change of activeSelf or parent: Awake/OnEnable or OnDisable (and coroutines stop) down the tree.
		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was != now) Propagate(go, now, true);
		}
		static void Propagate(GameObject go, bool active, bool top)
		{
			if (!top && !go.activeSelfField) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (!active) { Disable(mb); StopCoroutines(mb, r => true); }
				else if (go.activeInHierarchy) Activate(mb);
			}
			foreach (Transform t in go.transform.children.ToArray()) Propagate(t.go, active, false);
		}

		// A field Unity's serializer keeps: public or [SerializeField], and not [NonSerialized].
		static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), true);
		}

		// As Unity's serializer does for a new script: its serialized strings and arrays are never null.
		internal static void SerializeDefaults(MonoBehaviour mb)
		{
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(mb) != null) continue;
					if (f.FieldType == typeof(string)) f.SetValue(mb, "");
					else if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1) f.SetValue(mb, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
		}

		// A script added to a placeholder gets blank placeholders for its inspector references that are still null.
		static HashSet<Type> filling = new HashSet<Type>();
		internal static void FillPlaceholderFields(MonoBehaviour mb)
		{
			Type type = mb.GetType();
			if (!filling.Add(type)) return;
			try
			{
				for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						bool isGo = f.FieldType == typeof(GameObject);
						bool isComp = typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract;
						if (!isGo && !isComp) continue;
						if (!Serialized(f) || f.IsDefined(typeof(HideInInspector), true)) continue;
						if ((f.GetValue(mb) as Object) != null || filling.Contains(f.FieldType)) continue;
						GameObject child = mb.transform.Find(f.Name).gameObject;
						f.SetValue(mb, isGo ? (object)child : child.GetComponent(f.FieldType));
					}
			}
			finally { filling.Remove(type); }
		}

		// The object's components of type T, and with children those of its active descendants.
		internal static T[] Collect<T>(GameObject go, bool children)
		{
			List<T> list = new List<T>();
			Collect(go, children, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool children, List<T> list)
		{
			if (children && !go.activeSelfField) return;
			foreach (Component c in go.components) if (c is T) list.Add((T)(object)c);
			if (children) foreach (Transform t in go.transform.children) Collect(t.go, true, list);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (!mb.go.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = mb;
			c.routine = routine;
			c.name = name;
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, mb) && !c.done && which(c)) c.stopped = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.stopped || c.frame >= Time.frameCount) continue;
				if (Time.now + Eps < c.until || (c.child != null && !c.child.done)) continue;
				Resume(c);
			}
			coroutines.RemoveAll(c => c.done || c.stopped);
		}

		static void Resume(Coroutine c)
		{
			c.child = null;
			c.until = 0;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (c.stopped) return;
			if (!more)
			{
				c.done = true;
				Coroutine w = c.waiter;
				if (w != null && ReferenceEquals(w.child, c) && !w.stopped && !w.done) Resume(w);
				return;
			}
			object y = c.routine.Current;
			c.frame = Time.frameCount;
			if (y is WaitForSeconds) c.until = Time.now + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) c.child = (Coroutine)y;
			else if (y is IEnumerator) c.child = StartCoroutine(c.owner, (IEnumerator)y, null);
			if (c.child != null) c.child.waiter = c;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string name, float time)
		{
			Invocation i = new Invocation();
			i.mb = mb;
			i.name = name;
			i.due = Time.now + time;
			i.frame = Time.frameCount;
			invokes.Add(i);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.frame >= Time.frameCount || Time.now + Eps < i.due) continue;
				invokes.Remove(i);
				if (!Call(i.mb, i.name, null))
					Console.Error.WriteLine("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy(Object o, float t) { destroys.Add(new KeyValuePair<Object, double>(o, Time.now + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			// A Transform given on its own is left in place without a message, whereas Unity
			// refuses to destroy it and logs an error.
			Component c = o as Component;
			if (go != null)
			{
				if (go.dying) return;
				DestroyTree(go);
				Transform p = go.transform.parent;
				if (p != null) p.children.Remove(go.transform);
			}
			else if (c is Transform) return;
			else if (c != null)
			{
				if (c is MonoBehaviour) DestroyBehaviour((MonoBehaviour)c);
				c.go.components.Remove(c);
			}
			o.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			go.dying = true;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) DestroyBehaviour((MonoBehaviour)c);
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.go);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyBehaviour(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			Disable(mb);
			StopCoroutines(mb, c => true);
			invokes.RemoveAll(i => ReferenceEquals(i.mb, mb));
			if (mb.awoken) Call(mb, "OnDestroy", null);
			mb.destroyed = true;
			behaviours.Remove(mb);
		}

		// ---- Instantiate: the whole hierarchy; references into the source hierarchy point to the copies ----
		internal static Object Clone(Object original)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) return original.RawClone();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Value is Component && !(p.Value is Transform)) RemapFields(p.Value, map);
			if (root.activeInHierarchy) Propagate(root, true, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.placeholder = src.placeholder;
			go.activeSelfField = src.activeSelfField;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)c.RawClone();
				n.go = go;
				MonoBehaviour mb = n as MonoBehaviour;
				if (mb != null) { mb.awoken = mb.started = mb.onEnabled = false; behaviours.Add(mb); }
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.children) CloneTree(t.go, go.transform, map);
			return go;
		}

		static void RemapFields(Object o, Dictionary<Object, Object> map)
		{
			for (Type t = o.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o), r = Remap(v, map);
					if (!ReferenceEquals(v, r)) f.SetValue(o, r);
				}
		}

		static MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Objects are mapped; arrays and lists are copied so that the clone does not share them.
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object m;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out m) ? m : v;
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) n.Add(Remap(e, map));
				return n;
			}
			// A [Serializable] class of the game or its plug-ins (an NGUI EventDelegate) is copied with its fields mapped.
			if (v != null && v.GetType().IsClass && v.GetType().Assembly == typeof(Engine).Assembly && v.GetType().IsDefined(typeof(SerializableAttribute), false))
			{
				object n = memberwiseClone.Invoke(v, null);
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(n, Remap(f.GetValue(n), map));
				return n;
			}
			// A callback on a script of the copied hierarchy calls the copy.
			Delegate d = v as Delegate;
			if (d != null && d.Target is Object && map.TryGetValue((Object)d.Target, out m)) return Delegate.CreateDelegate(d.GetType(), m, d.Method);
			return v;
		}
	}
}
