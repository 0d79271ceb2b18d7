// Stand-in for the Unity engine's object model (not the engine): objects, components, transforms and
// behaviours, with only the members that the game's scripts call. Engine.cs runs their frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get => objectName; set => objectName = value; }

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public override string ToString() => name;

		public static void Destroy(Object obj) => Engine.toDestroy.Add(obj);

		public static GameObject Instantiate(GameObject original, Transform parent)
			=> Engine.Clone(original, parent, null);
		/// <summary>
		/// The rotation is ignored here, while Unity applies it to the copy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
			=> Engine.Clone(original, null, position);
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
			=> Engine.Clone(original, parent, position);

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().FirstOrDefault();

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
			{
				if (type.IsInstanceOfType(g)) found.Add(g);
				found.AddRange(g.components.Where(type.IsInstanceOfType));
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			var subtree = Subtree();
			var before = subtree.Select(g => g.activeInHierarchy).ToList();
			active = value;
			for (int i = 0; i < subtree.Count; i++)
				if (before[i] != subtree[i].activeInHierarchy) Engine.SetLive(subtree[i], !before[i]);
		}

		internal List<GameObject> Subtree()
		{
			var all = new List<GameObject> { this };
			foreach (Transform child in transform) all.AddRange(child.gameObject.Subtree());
			return all;
		}

		public bool CompareTag(string value) => tag == value;

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy) Engine.Wake(behaviour);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T found) return found;
			return default;
		}

		public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();

		public T[] GetComponentsInChildren<T>()
			=> Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		/// <summary>
		/// An undefined tag gives null here, as does a tag no active object carries, where Unity
		/// throws for the undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
			=> Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string value) => gameObject.tag == value;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);

		// Called on a copy made by Instantiate, after its fields were copied from the original.
		internal virtual void Copied() { }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public Transform parent => parentTransform;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		// Rotation and scale are left out: the world position is the parent's plus the local one.
		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public void SetParent(Transform newParent)
		{
			var world = position;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = world;
		}

		public void Translate(Vector3 translation) => position += translation;

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
					Engine.Send(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// No inactive-object check and no Coroutine returned here, unlike Unity, which logs an
		/// error and starts nothing when the GameObject is inactive.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
		}

		public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.owner == this && c.routine == routine);

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
	}
}
