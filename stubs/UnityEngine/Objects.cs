// Stand-in for the Unity engine's object model: Object, GameObject, components, Transform,
// ScriptableObject and Resources. A destroyed object compares equal to null, as in the engine.
// Prefabs are objects kept out of the scene: Find does not see them and the loop does not run
// them; Instantiate makes live copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool IsDestroyed;
		public virtual string name { get; set; } = string.Empty;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.IsDestroyed;
		public static bool operator ==(Object a, Object b) => (!a && !b) || ReferenceEquals(a, b) && a;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Instantiate(original, (Vector3?)position, rotation);

		static T Instantiate<T>(T original, Vector3? position, Quaternion rotation = default) where T : Object
		{
			// Only a GameObject or a component can be copied here. Any other Object, such as a
			// ScriptableObject, throws the ArgumentException below, where Unity returns a copy.
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				throw new ArgumentException("The object to instantiate is null");
			var map = new Dictionary<Object, Object>();
			GameObject copy = GameObject.Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			copy.Wake();
			return (T)map[original];
		}

		/// <summary>
		/// Destruction takes effect at once, so the object equals null right after the call, where
		/// Unity waits until the end of the frame. No OnDisable or OnDestroy is sent.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject go)
				go.DestroyTree();
			else if (o is Component c && c && !(c is Transform))
			{
				c.gameObject.Components.Remove(c);
				c.IsDestroyed = true;
			}
			else if (o)
				o.IsDestroyed = true;
		}

		public static void DestroyImmediate(Object o) => Destroy(o);

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			// The mark goes on the root, so a child keeps its whole tree; Unity applies
			// DontDestroyOnLoad only to root objects.
			if (go)
				go.transform.root.gameObject.IsKept = true;
		}

		/// <summary>Components of type T on the objects active in the scene.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.Live.Where(go => go.activeInHierarchy).SelectMany(go => go.Components.OfType<T>()).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> Live = new List<GameObject>();
		internal readonly List<Component> Components = new List<Component>();
		internal bool IsPrefab, IsKept;
		bool Active = true;
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Live.Add(this);
		}

		public bool activeSelf => Active;
		public bool activeInHierarchy => Active && !IsPrefab && !IsDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Awake is the only message that can follow; no OnEnable or OnDisable is sent, unlike
		/// Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			Active = value;
			if (activeInHierarchy)
				Wake();
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			Components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

		/// <summary>Awake runs at once on an active object, unless a scene is being built.</summary>
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (activeInHierarchy)
				Wake();
			return c;
		}

		/// <summary>Runs Awake on the components of this active object and its active children.</summary>
		internal void Wake()
		{
			if (Engine.IsBuildingScene || !activeInHierarchy)
				return;
			foreach (var b in Components.OfType<MonoBehaviour>().ToList())
				if (!b.HasAwoken && b)
				{
					b.HasAwoken = true;
					Engine.Send(b, "Awake");
				}
			foreach (var child in transform.Children.ToList())
				child.gameObject.Wake();
		}

		public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => Components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy || IsPrefab)
			{
				list.AddRange(Components.OfType<T>());
				foreach (var child in transform.Children)
					list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return list.ToArray();
		}

		/// <summary>
		/// Compares the whole name; Unity also reads a '/' in the name as a path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Live.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

		internal void DestroyTree()
		{
			foreach (var child in transform.Children.ToList())
				child.gameObject.DestroyTree();
			transform.parent = null;
			Live.Remove(this);
			foreach (var c in Components)
				c.IsDestroyed = true;
			IsDestroyed = true;
		}

		/// <summary>
		/// Copies the object with its children. Components get their serialized fields (public or
		/// SerializeField, and every field of the engine's own components); references into the copied
		/// tree point at the copies.
		/// </summary>
		internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, Active = source.Active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			var pairs = new List<(Component, Component)>();
			foreach (var c in source.Components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var child in source.transform.Children)
				Clone(child.gameObject, copy.transform, map);
			foreach (var (c, n) in pairs)
			{
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!(c is MonoBehaviour) || t == typeof(Behaviour) || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField)))
							f.SetValue(n, CopyValue(f.GetValue(c), map));
				n.OnCloned();
			}
			return copy;
		}

		/// <summary>
		/// A value that is neither a mapped Object nor an array, such as a List, is shared by
		/// original and copy, where Unity's serialization gives the copy its own.
		/// </summary>
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out var mapped))
				return mapped;
			if (value is Array a)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject ? gameObject.name : string.Empty; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		/// <summary>Lets a copied component take its own copies of the collections it holds.</summary>
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool HasAwoken, HasStarted;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> Children = new List<Transform>();
		Transform Parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => Parent;
			set => SetParent(value, true);
		}

		public void SetParent(Transform value, bool worldPositionStays)
		{
			Vector3 world = position;
			Parent?.Children.Remove(this);
			Parent = value;
			Parent?.Children.Add(this);
			if (worldPositionStays)
				position = world;
		}

		public Transform root => Parent == null ? this : Parent.root;
		public int childCount => Children.Count;
		public Transform GetChild(int index) => Children[index];
		public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();

		/// <summary>The parent's position plus the local one; rotation and scale do not compose.</summary>
		public Vector3 position
		{
			get => Parent == null ? localPosition : Parent.position + localPosition;
			set => localPosition = Parent == null ? value : value - Parent.position;
		}

		public Quaternion rotation
		{
			get => localRotation;
			set => localRotation = value;
		}

		public Vector3 eulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// The new object is named after its type; in Unity it starts with an empty name.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
	}

	public static class Resources
	{
		/// <summary>Every object of the type, active or not, prefabs included, as an array of that type.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			// Only components are searched, so GameObject, ScriptableObject or another asset type
			// gives an empty array, unlike Unity.
			var found = GameObject.Live.Concat(Engine.Prefabs).Where(go => go)
				.SelectMany(go => go.Components).Where(type.IsInstanceOfType).ToList();
			var result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
