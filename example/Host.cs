// The example host: the engine host's part and no more. It loads the game's scene, runs its frames
// and passes on a player's input, read one command a line from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static void Main()
	{
		// Set first so that interpolated numbers, such as the time in the step reply, print with a
		// dot on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		GameScene.Load();
		Engine.Step();
		Console.WriteLine("Scene loaded. Commands: step N | touch X Y | trigger A B | part A B | send OBJECT METHOD [ARG] | get OBJECT [Component.]MEMBER | network on|off | signin");
		string line;
		// Stops when the game quits or input ends; blank lines are skipped, so Run never gets one
		// from here.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			if (line.Trim().Length > 0) Console.WriteLine(Run(line));
	}

	/// <summary>Carries out one command and answers what it did or found.</summary>
	public static string Run(string line)
	{
		// An empty line passed to Run directly leaves words empty, and words[0] then throws inside
		// the try, so the reply is an error line; missing or unparsable arguments end the same
		// way.
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words[0])
			{
				case "step":
					// N defaults to 1, and the loop stops early once the game quits.
					int frames = words.Length > 1 ? int.Parse(words[1]) : 1;
					for (int i = 0; i < frames && !Engine.quit; i++) Engine.Step();
					return $"frame {Engine.frame}, time {Time.time:0.00}";
				case "touch":
					var at = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
					Input.touches = Input.touches.Append(new Touch { position = at }).ToArray();
					return $"finger at {words[1]},{words[2]} in the next frame";
				case "trigger":
				case "part":
					bool enter = words[0] == "trigger";
					return Engine.Contact(Find(words[1]), Find(words[2]), enter)
						? $"{words[1]} and {words[2]} {(enter ? "touch" : "part")}"
						: "no contact: both must be active with their colliders enabled";
				case "send":
					// Everything after the method name is joined back into one argument, so send X
					// M a b passes "a b".
					return Send(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
				case "get":
					// With only an object name, get prints its subtree instead of a member.
					return words.Length > 2 ? Get(Find(words[1]), words[2]) : Tree(Find(words[1]).transform);
				case "network":
					NPBinding.NetworkConnectivity.Set(words[1] == "on");
					return "network " + words[1];
				case "signin":
					NPBinding.GameServices.SignIn();
					return "the player is signed in";
			}
			return "unknown command";
		}
		catch (Exception e)
		{
			return "error: " + e.Message;
		}
	}

	/// <summary>A unique name, then child names or indices: Obstacles/0/1.</summary>
	public static GameObject Find(string path)
	{
		// The first part must match exactly one object in Engine.Scene; each later part is a child
		// index when it parses as an int, else the first child with that name, so a child named by
		// a number is reachable only by index.
		var parts = path.Split('/');
		var named = Engine.Scene.Where(g => g.name == parts[0]).ToList();
		if (named.Count != 1) throw new ArgumentException(named.Count == 0 ? $"no object {parts[0]}" : $"{named.Count} objects named {parts[0]}, give a path");
		var t = named[0].transform;
		foreach (var part in parts.Skip(1))
			t = int.TryParse(part, out int i) ? t.GetChild(i) : t.Cast<Transform>().FirstOrDefault(c => c.name == part) ?? throw new ArgumentException($"no child {part} in {t.name}");
		return t.gameObject;
	}

	/// <summary>What a UI button or an animation event does: the method on each behaviour that has it.</summary>
	static string Send(GameObject target, string method, string arg)
	{
		int given = arg == null ? 0 : 1;
		var answers = target.GetComponents(typeof(MonoBehaviour)).Select(b =>
		{
			// Per behaviour, the first method with that name taking at least as many parameters as
			// given, all later ones optional; those get their default values.
			var m = b.GetType().GetMethods(Members).FirstOrDefault(x => x.Name == method
				&& x.GetParameters().Length >= given && x.GetParameters().Skip(given).All(p => p.IsOptional));
			if (m == null) return null;
			var args = m.GetParameters().Select((p, i) => i < given ? Convert(arg, p.ParameterType) : p.DefaultValue).ToArray();
			try
			{
				var result = m.Invoke(b, args);
				return $"{b.GetType().Name}.{method}: {(m.ReturnType == typeof(void) ? "done" : Format(result))}";
			}
			catch (TargetInvocationException e)
			{
				// Only exceptions thrown inside the method are caught here, so one failing
				// behaviour does not stop the others; a failed argument conversion reaches Run's
				// catch instead.
				Engine.LogException(b, method, e.InnerException);
				return $"{b.GetType().Name}.{method}: {e.InnerException.GetType().Name}";
			}
		}).Where(a => a != null).ToList();
		return answers.Count > 0 ? string.Join("\n", answers) : $"no behaviour of {target.name} has {method}";
	}

	/// <summary>
	/// GameObject and Component parameters take a Find path; a component parameter gets the first
	/// of that type on the found object, or null. Other types go through Convert.ChangeType with
	/// the invariant culture.
	/// </summary>
	static object Convert(string arg, Type type)
	{
		if (type == typeof(GameObject)) return Find(arg);
		if (typeof(Component).IsAssignableFrom(type)) return Find(arg).GetComponents(type).FirstOrDefault();
		return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	/// <summary>A field or property, private ones too, as the inspector's debug view shows it.</summary>
	static string Get(GameObject target, string member)
	{
		// With no dot, IndexOf gives -1 and Substring(0) keeps the whole member. Without a prefix
		// the GameObject is searched before its components, and DeclaredOnly on each base type
		// reaches private base fields; e.g. get BALL position falls through to the Transform and
		// answers (0.00, -6.00, 0.00).
		int dot = member.IndexOf('.');
		string type = dot > 0 ? member.Substring(0, dot) : null;
		member = member.Substring(dot + 1);
		var holders = type == null
			? new object[] { target }.Concat(target.GetComponents(typeof(Component)))
			: target.GetComponents(typeof(Component)).Where(c => c.GetType().Name == type);
		foreach (var holder in holders)
			for (var t = holder.GetType(); t != null; t = t.BaseType)
			{
				var field = t.GetField(member, Members | BindingFlags.DeclaredOnly);
				if (field != null) return Format(field.GetValue(holder));
				var property = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
				if (property != null) return Format(property.GetValue(holder));
			}
		return $"no member {member} on {target.name}";
	}

	/// <summary>
	/// Case order matters: string comes before IEnumerable because a string enumerates chars, and
	/// engine objects too because a Transform enumerates its children; the engine's == makes a
	/// destroyed object match o == null.
	/// </summary>
	static string Format(object value) => value switch
	{
		null => "null",
		string s => s,
		UnityEngine.Object o => o == null ? "null (destroyed)" : o.name,
		IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]",
		IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
		_ => value.ToString()
	};

	static string Tree(Transform t, int depth = 0, string index = "")
	{
		var g = t.gameObject;
		// Positions are world positions, and each child line carries the index that Find accepts
		// in a path.
		string text = $"{new string(' ', depth * 2)}{index}{g.name} [{g.tag}] {t.position} {(g.activeSelf ? "active" : "inactive")}";
		int i = 0;
		foreach (Transform child in t) text += "\n" + Tree(child, depth + 1, $"{i++}: ");
		return text;
	}
}
