// The typed commands the host understands (README.md): each is echoed, then done on the live scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Commands
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A fresh engine with the scenes registered, the named scene loaded and its first frame run.</summary>
		public static void Start(string scene)
		{
			Engine.Reset();
			Scenes.Register();
			Engine.LoadScene(scene);
			Engine.Step();
		}

		public static void Execute(string line)
		{
			// Surrounding spaces are dropped first. Empty lines and lines starting with # are
			// skipped without any echo, so a command script can carry its own comments.
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return;
			// The echo comes before parsing, so any error message printed below appears directly
			// under the line that caused it.
			Engine.Output("> " + line);
			string[] words = Words(line);
			try
			{
				// Arguments are read by index. A missing one throws IndexOutOfRangeException,
				// which is reported as "missing argument" with the whole line. Other failures are
				// reported the same way rather than thrown, so a script keeps running after a bad
				// line.
				switch (words[0])
				{
					case "click": Click(Find(words[1])); break;
					// press holds the mouse button down and then clicks. release lifts the button
					// and runs one frame. mouse only moves the pointer and runs no frame.
					case "press": Input.SetMouseButton(true); Click(Find(words[1])); break;
					case "release": Input.SetMouseButton(false); Engine.Step(); break;
					case "mouse": Input.SetMouse(Number(words[1]), Number(words[2])); break;
					// Key names are matched without regard to case, so "space" and "Space" both
					// work. An unknown name throws ArgumentException, which is reported as "cannot
					// convert".
					case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); Engine.Step(); break;
					case "wait": Engine.Run(Number(words[1])); break;
					// call passes each remaining word as a separate argument. set joins them with
					// single spaces, so "set Title dfLabel.Text Game Over" stores "Game Over"
					// without quotes.
					case "call": Call(Find(words[1]), words[2], words.Skip(3).ToArray()); break;
					case "set": Set(Find(words[1]), words[2], string.Join(" ", words.Skip(3))); break;
					// With no name, show lists every root object.
					case "show": Show(words.Length > 1 ? Find(words[1]) : null); break;
					case "quit": Application.Quit(); break;
					default: Engine.Output("unknown command: " + words[0]); break;
				}
			}
			catch (HostError e) { Engine.Output(e.Message); }
			catch (IndexOutOfRangeException) { Engine.Output("missing argument: " + line); }
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException) { Engine.Output("cannot convert: " + e.Message); }
		}

		/// <summary>The line's words; a "quoted part" is one word, for names with spaces.</summary>
		static string[] Words(string line)
		{
			// A double-quoted run is tried first, and group 1 holds its inside without the quotes.
			// Anything else is a run of non-space characters. For example, click "Start Button"
			// gives ["click", "Start Button"].
			return System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
		}

		/// <summary>
		/// Used for expected failures: Execute prints only its message.
		/// </summary>
		class HostError : Exception { public HostError(string message) : base(message) { } }

		/// <summary>
		/// The invariant culture makes "0.5" mean one half whatever the machine's locale.
		/// </summary>
		static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		/// <summary>
		/// Builds names joined by slashes from the root down, such as "UI Root/Pause". This is the
		/// same form that Find compares against.
		/// </summary>
		public static string PathOf(GameObject go) { return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name; }

		/// <summary>An active live object by name or path, or by the end of its path.</summary>
		public static GameObject Find(string path)
		{
			GameObject found = GameObject.Find(path);
			if (found != null) return found;
			// Unity's own lookup is tried first; this fallback searches LiveObjects by full path
			// or by a path suffix that starts at a slash. "Amount" then matches
			// ".../SpecialButton1/Amount" but not ".../XAmount". The first match in list order
			// wins, so a longer path picks out one of several objects that share a name.
			found = Engine.LiveObjects.FirstOrDefault(g => g.activeInHierarchy && (PathOf(g) == path || PathOf(g).EndsWith("/" + path)));
			if (found == null) throw new HostError("no active object " + path);
			return found;
		}

		/// <summary>A press and release: OnMouseDown to every script of the object, as DF-GUI does
		/// for a shown, enabled control.</summary>
		static void Click(GameObject go)
		{
			dfControl control = go.GetComponent<dfControl>();
			// An object without a dfControl is always clicked. An object with one must be both
			// shown and enabled.
			if (control != null && !(control.IsShown && control.IsEnabled)) throw new HostError(PathOf(go) + " is not shown or not enabled");
			// The object's control, or null when it has none, is sent with fresh event args.
			Engine.SendToObject(go, "OnMouseDown", control, new dfMouseEventArgs());
		}

		static Component ComponentOf(GameObject go, string typeName)
		{
			// Matches the simple name of the component's type or of any of its base types, so a
			// base class name also finds a derived script. The first component in GetComponents
			// order wins.
			foreach (Component c in go.GetComponents(typeof(Component)))
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == typeName) return c;
			throw new HostError(PathOf(go) + " has no " + typeName);
		}

		/// <summary>What an event binding does: the named method of the component, with the
		/// arguments converted to its parameter types.</summary>
		static void Call(GameObject go, string target, string[] args)
		{
			// The target has the form "Type.Method". Without a dot, parts[1] throws, which is
			// reported as a missing argument.
			string[] parts = target.Split('.');
			Component c = ComponentOf(go, parts[0]);
			// Overloads are ordered by how far their count of typed-in parameters is from the
			// number of arguments. With two arguments, Foo(int, int) (distance 0) is tried before
			// Foo(int) (distance 1). dfControl and dfMouseEventArgs parameters are not counted
			// because they are filled in automatically.
			MethodInfo[] methods = c.GetType().GetMethods(Members).Where(m => m.Name == parts[1])
				.OrderBy(m => Math.Abs(m.GetParameters().Count(p => !Automatic(p.ParameterType)) - args.Length)).ToArray();
			if (methods.Length == 0) throw new HostError(parts[0] + " has no method " + parts[1]);
			MethodInfo method = null;
			object[] values = null;
			Exception refused = null;
			// The first candidate whose arguments all convert is chosen. A failed conversion is
			// remembered and the next candidate is tried.
			foreach (MethodInfo candidate in methods)
			{
				int next = 0;
				try
				{
					// The lambda advances "next" as ToArray runs, so arguments are used left to
					// right. Parameters left over after the arguments run out get their default
					// value or null. Extra arguments are ignored.
					values = candidate.GetParameters().Select(p => Automatic(p.ParameterType) ? Fill(go, p.ParameterType)
						: next < args.Length ? Convert(args[next++], p.ParameterType) : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
					method = candidate;
					break;
				}
				catch (Exception e) { refused = e; }
			}
			// At this point every candidate has failed, so "refused" holds the last failure.
			if (method == null) throw new HostError("cannot convert the arguments of " + target + ": " + refused.Message);
			try
			{
				object result = method.Invoke(c, values);
				// An IEnumerator result is started as a coroutine on the component instead of
				// being printed. Other results are printed only for non-void methods.
				if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
				else if (method.ReturnType != typeof(void)) Engine.Output(Describe(result));
			}
			catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
		}

		static bool Automatic(Type t) { return typeof(dfControl).IsAssignableFrom(t) || t == typeof(dfMouseEventArgs); }
		static object Fill(GameObject go, Type t)
		{
			dfControl control = go.GetComponent<dfControl>();
			// Any dfControl-typed parameter receives the object's own control, which is null when
			// the object has none.
			return t == typeof(dfMouseEventArgs) ? new dfMouseEventArgs() : control;
		}

		static void Set(GameObject go, string target, string value)
		{
			string[] parts = target.Split('.');
			Component c = ComponentOf(go, parts[0]);
			// A field takes priority over a property of the same name. The text is converted to
			// the member's type.
			FieldInfo field = c.GetType().GetField(parts[1], Members);
			PropertyInfo property = c.GetType().GetProperty(parts[1], Members);
			if (field != null) field.SetValue(c, Convert(value, field.FieldType));
			else if (property != null) property.SetValue(c, Convert(value, property.PropertyType));
			else throw new HostError(parts[0] + " has no member " + parts[1]);
		}

		/// <summary>
		/// Tests run in order. Enums are parsed without regard to case. Arrays are split on commas
		/// and each piece is converted, so "1,2,3" becomes int[] {1, 2, 3}. GameObject and
		/// Component values are looked up through Find. Everything else goes through ChangeType,
		/// and its failures surface in Execute as "cannot convert".
		/// </summary>
		static object Convert(string text, Type t)
		{
			if (t == typeof(string)) return text;
			if (t.IsEnum) return Enum.Parse(t, text, true);
			if (t.IsArray) return ToArray(text.Split(',').Select(s => Convert(s, t.GetElementType())).ToList(), t.GetElementType());
			if (t == typeof(GameObject)) return Find(text);
			// GetComponent gives null when the found object lacks that component.
			if (typeof(Component).IsAssignableFrom(t)) return Find(text).GetComponent(t);
			return System.Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
		}

		static Array ToArray(List<object> items, Type element)
		{
			// Array.CreateInstance builds an array of the element type (for example int[] rather
			// than object[]), so reflection can assign it to a typed field.
			Array array = Array.CreateInstance(element, items.Count);
			for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
			return array;
		}

		static string Describe(object value)
		{
			// Floats are printed with at most three decimals, so 0.333333 prints as "0.333".
			if (value is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
			return value == null ? "null" : value.ToString();
		}

		/// <summary>The scene and time, then the active objects below the path (all when none is
		/// given): position, and each shown control's text, sprite name or value. Hidden controls
		/// are left out with what is under them.</summary>
		static void Show(GameObject top)
		{
			Engine.Output(string.Format(CultureInfo.InvariantCulture, "scene {0}  time {1:0.00}", Engine.SceneName, Time.timeSinceLevelLoad));
			// With no top object, the listing starts from every live object that has no parent.
			IEnumerable<GameObject> roots = top != null ? new[] { top } : Engine.LiveObjects.Where(g => g.transform.parent == null);
			foreach (GameObject go in roots) ShowTree(go, 0);
		}

		static void ShowTree(GameObject go, int depth)
		{
			// An inactive object, or a control that is not shown, is skipped together with
			// everything beneath it. Active objects without a dfControl are always listed.
			if (!go.activeInHierarchy) return;
			dfControl control = go.GetComponent<dfControl>();
			if (control != null && !control.IsShown) return;
			Vector3 p = go.transform.position;
			// Each line is indented two spaces per level, followed by the world x and y to two
			// decimals, for example "  Amount (-5, -3.2) "3"".
			string line = new string(' ', depth * 2) + go.name + string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y) + Value(go);
			Engine.Output(line);
			foreach (Transform child in go.transform) ShowTree(child.gameObject, depth + 1);
		}

		static string Value(GameObject go)
		{
			string text = string.Empty;
			// Every recognised component adds its own piece, in component order. For each
			// component only the first matching branch applies, so a dfRadialSprite never also
			// goes through the plain sprite branch. Sprites with an empty name add nothing, and a
			// renderer's alpha is shown only below 1.
			foreach (Component c in go.GetComponents(typeof(Component)))
			{
				if (c is dfLabel label) text += " \"" + label.Text + "\"";
				else if (c is dfButton button) text += " [" + button.Text + "]" + (button.IsEnabled ? string.Empty : " (disabled)");
				else if (c is dfRadialSprite radial) text += string.Format(CultureInfo.InvariantCulture, " <{0}> fill {1:0.##}", radial.SpriteName, radial.FillAmount);
				else if (c is dfSprite sprite && sprite.SpriteName != string.Empty) text += " <" + sprite.SpriteName + ">";
				else if (c is dfProgressBar bar) text += string.Format(CultureInfo.InvariantCulture, " {0:0.##}/{1:0.##}", bar.Value, bar.MaxValue);
				else if (c is dfDropdown dropdown) text += " {" + (dropdown.SelectedIndex < dropdown.Items.Length ? dropdown.Items[dropdown.SelectedIndex] : "") + "}";
				else if (c is UILabel ui) text += " \"" + ui.text + "\"";
				else if (c is TextMesh mesh) text += " \"" + mesh.text + "\"";
				else if (c is SpriteRenderer renderer) text += (renderer.sprite != null ? " <" + renderer.sprite.name + ">" : string.Empty)
					+ (renderer.color.a < 1 ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.##}", renderer.color.a) : string.Empty);
			}
			return text;
		}
	}
}
