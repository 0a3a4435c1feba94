// Stand-in for UnityEngine's GameObject (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		public bool placeholder;	// stand-in only: creates missing children on Find and missing components on GetComponent
		public string tag = "Untagged";
		internal bool asset;		// a prefab from Resources.Load: not in the scene, no lifecycle
		internal bool keep;		// DontDestroyOnLoad
		internal bool dying;		// being destroyed: OnDestroy still sees it alive
		internal bool activeSelfField = true;
		internal List<Component> components = new List<Component>();
		Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Engine.buildingAsset > 0) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			mTransform = new Transform();
			mTransform.go = this;
			components.Add(mTransform);
			if (!asset) Engine.objects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = mTransform; t != null; t = t.parent) if (!t.go.activeSelfField || t.go.asset) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			Engine.ActiveChanged(this, was);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Engine.SerializeDefaults(mb);
				if (placeholder) Engine.FillPlaceholderFields(mb);
				if (!asset) Engine.behaviours.Add(mb);
				if (activeInHierarchy) Engine.Activate(mb);
			}
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
			return null;
		}
		public T[] GetComponents<T>() { return Engine.Collect<T>(this, false); }
		public T[] GetComponentsInChildren<T>() { return Engine.Collect<T>(this, true); }

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && Engine.Call((MonoBehaviour)c, methodName, value)) received = true;
			// Unity reports a missing receiver as an error, but this stub only prints a plain line
			// to standard output through its own Debug.Log.
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		// ---- finding ----
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && parts[i] != "" && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 || (rooted && i == 0 && t == null)) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, and FindWithTag gives null;
			// Unity throws for a tag missing from its tag list.
			return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}
}
