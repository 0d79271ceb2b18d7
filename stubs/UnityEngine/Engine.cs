// Stand-in for the Unity engine's player loop (not the engine): loads a scene that the host builds
// in code, sends the script messages by name, and runs one fixed step a frame. Physics is not
// simulated: the host reports which objects start or stop touching.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static bool loading;

		/// <summary>Set by Application.Quit: the host's loop ends.</summary>
		public static bool quit;
		public static int frame;

		/// <summary>The live objects of the scene, inactive ones included; prefabs are not here.</summary>
		public static IReadOnlyList<GameObject> Scene => objects;

		/// <summary>
		/// Unloads the scene, lets build make the new one, then wakes its active behaviours once it
		/// is whole, as the engine does when it loads a scene.
		/// </summary>
		public static void Load(Action build)
		{
			foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
			coroutines.Clear();
			invokes.Clear();
			quit = false;
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (var g in objects.ToList())
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
					if (!b.awoken && g.activeInHierarchy) Wake(b);
			Flush();
		}

		/// <summary>Takes an object and its children out of the scene: a prefab, found by no look-up.</summary>
		public static GameObject ToAsset(GameObject g)
		{
			g.Subtree().ForEach(part => objects.Remove(part));
			return g;
		}

		public static void Step()
		{
			frame++;
			Time.time += Time.deltaTime;
			RunStarts();
			foreach (var call in invokes.Where(c => c.time <= Time.time).ToList())
			{
				invokes.Remove(call);
				if (Live(call.owner)) Send(call.owner, call.method);
			}
			Broadcast("FixedUpdate");
			RunStarts();
			Broadcast("Update");
			foreach (var c in coroutines.ToList())
				if (!Live(c.owner) || !Resume(c)) coroutines.Remove(c);
			foreach (var a in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToList())
				if (a.enabled) a.Advance(Time.deltaTime);
			Input.touches = new Touch[0];
			Flush();
		}

		/// <summary>
		/// A and B start (enter) or stop touching: each side's behaviours get the other's collider,
		/// only while both are active with their colliders enabled.
		/// </summary>
		public static bool Contact(GameObject a, GameObject b, bool enter)
		{
			var colliderA = a.GetComponent<Collider2D>();
			var colliderB = b.GetComponent<Collider2D>();
			if (colliderA == null || colliderB == null || !colliderA.enabled || !colliderB.enabled
				|| !a.activeInHierarchy || !b.activeInHierarchy)
				return false;
			string message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
			foreach (var m in a.components.OfType<MonoBehaviour>().ToList()) Send(m, message, colliderB);
			foreach (var m in b.components.OfType<MonoBehaviour>().ToList()) Send(m, message, colliderA);
			return true;
		}

		static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

		static bool Resume((MonoBehaviour owner, IEnumerator routine) c)
		{
			try { return c.routine.MoveNext(); }
			catch (Exception e) { LogException(c.owner, "coroutine", e); return false; }
		}

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (var b in objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
					if (b.awoken && b.enabled && !b.started && Live(b))
					{
						b.started = any = true;
						Send(b, "Start");
					}
			}
		}

		static void Broadcast(string message)
		{
			foreach (var b in objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
				if (b.enabled && b.started && Live(b)) Send(b, message);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (loading || b.destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled) Send(b, "OnEnable");
		}

		// The object has just become active (live) or inactive in the hierarchy.
		internal static void SetLive(GameObject g, bool live)
		{
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (live) Wake(b);
				else if (b.awoken && b.enabled) Send(b, "OnDisable");
			}
		}

		/// <summary>Sends a script message as the engine does: private methods too, errors to the log.</summary>
		internal static object Send(MonoBehaviour b, string method, params object[] args)
		{
			for (var t = b.GetType(); t != null; t = t.BaseType)
			{
				var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m == null) continue;
				try { return m.Invoke(b, args); }
				catch (TargetInvocationException e) { LogException(b, method, e.InnerException); }
				return null;
			}
			return null;
		}

		public static void LogException(Object source, string method, Exception e)
			=> Debug.Log($"{e.GetType().Name}: {e.Message} (in {source?.GetType().Name}.{method})\n{e.StackTrace}");

		static void Flush()
		{
			while (toDestroy.Count > 0)
			{
				var batch = toDestroy.ToList();
				toDestroy.Clear();
				foreach (var obj in batch)
				{
					if (obj is GameObject g) DestroyNow(g);
					else if (obj is Component c && !c.destroyed)
					{
						if (c is MonoBehaviour b && b.awoken && b.enabled && Live(b)) Send(b, "OnDisable");
						c.gameObject.components.Remove(c);
						c.destroyed = true;
					}
				}
			}
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			var parts = g.Subtree();
			foreach (var part in parts.Where(p => p.activeInHierarchy)) SetLive(part, false);
			foreach (var part in parts)
			{
				part.destroyed = true;
				part.components.ForEach(c => c.destroyed = true);
				objects.Remove(part);
			}
			g.transform.parent?.children.Remove(g.transform);
		}

		internal static GameObject Clone(GameObject original, Transform parent, Vector3? position)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(original, parent, map);
			copy.name = original.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			foreach (var g in copy.Subtree())
				if (g.activeInHierarchy) SetLive(g, true);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (var c in original.components.Where(c => !(c is Transform)))
			{
				var made = (Component)Activator.CreateInstance(c.GetType());
				made.gameObject = copy;
				copy.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in original.transform) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Field by field, as the engine copies a component; references into the copied hierarchy
		// point at the copies.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var value = f.GetValue(from);
					if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
					f.SetValue(to, value);
				}
			}
			to.Copied();
		}
	}
}
