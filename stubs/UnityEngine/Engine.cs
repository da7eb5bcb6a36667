// Stand-in for the Unity engine (UnityEngine): the engine's own work, driven by the host program.
// Live objects, messages found by reflection, coroutines and Invoke, the fixed frame, the plain
// physics step, Instantiate's copies, and scenes built by registered builders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Scene { public int index; public Action build; }
		class Invocation { public MonoBehaviour owner; public string method; public double at; }

		static readonly Dictionary<string, Scene> scenes = new Dictionary<string, Scene>();
		static List<GameObject> objects = new List<GameObject>();
		static List<GameObject> pending = new List<GameObject>();
		static List<Object> destroyQueue = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Invocation> invocations = new List<Invocation>();
		static List<(int frame, Action action)> answers = new List<(int, Action)>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static bool building;
		static string pendingScene;
		internal static int frame;
		internal static double time, realTime, levelLoadTime;

		/// <summary>Where Debug.Log and the engine's own lines go.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static string SceneName { get; private set; }
		public static int SceneIndex { get; private set; }
		/// <summary>Set once Application.Quit has run.</summary>
		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> LiveObjects { get { return objects.ToArray(); } }

		/// <summary>Forgets every object, scene and timer: a fresh start.</summary>
		public static void Reset()
		{
			scenes.Clear();
			objects = new List<GameObject>();
			pending = new List<GameObject>();
			destroyQueue = new List<Object>();
			coroutines = new List<Coroutine>();
			invocations = new List<Invocation>();
			answers = new List<(int, Action)>();
			contacts = new HashSet<(Collider, Collider)>();
			pendingScene = null;
			SceneName = null;
			frame = 0;
			time = realTime = levelLoadTime = 0;
			Time.timeScale = 1;
			QuitRequested = false;
			Input.Clear();
			Resources.registered.Clear();
		}

		public static void RegisterScene(string name, int index, Action build) { scenes[name] = new Scene { index = index, build = build }; }
		internal static void RequestScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			pendingScene = name;
		}
		/// <summary>Loads a scene now (the host's first scene); scripts load through Application.</summary>
		public static void LoadScene(string name)
		{
			RequestScene(name);
			if (pendingScene != null) LoadPendingScene();
		}

		/// <summary>Marks an object built in a scene builder as a prefab: never live, never found.</summary>
		public static GameObject MakePrefab(GameObject root)
		{
			MarkPrefab(root.transform);
			return root;
		}
		static void MarkPrefab(Transform t)
		{
			t.gameObject.live = false;
			pending.Remove(t.gameObject);
			objects.Remove(t.gameObject);
			foreach (Transform child in t.children) MarkPrefab(child);
		}

		internal static void Created(GameObject go)
		{
			if (building) { pending.Add(go); return; }
			go.live = true;
			objects.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			if (go.live && go.activeInHierarchy && c is MonoBehaviour mb) Wake(mb);
			return c;
		}

		// ---- frames -------------------------------------------------------------------------

		internal const float FixedStep = 1f / 60f;

		/// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines, Invoke, then the end
		/// of the frame (destroyed objects go, a requested scene loads).</summary>
		public static void Step()
		{
			frame++;
			// Each frame lasts 1/60 s of unscaled time and runs FixedUpdate and the physics step
			// exactly once while timeScale is above zero. Unity instead runs FixedUpdate zero or
			// more times a frame, at its own fixed timestep.
			Time.deltaTime = FixedStep * Time.timeScale;
			time += Time.deltaTime;
			realTime += FixedStep;
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started || !Runs(mb)) continue;
				mb.started = true;
				Send(mb, "Start");
			}
			if (Time.timeScale > 0)
			{
				foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Runs(mb)) Send(mb, "FixedUpdate");
				PhysicsStep();
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Runs(mb)) Send(mb, "Update");
			RunCoroutines();
			RunInvocations();
			RunAnswers();
			EndOfFrame();
			Input.EndFrame();
		}

		/// <summary>Runs frames for that many seconds of frame time (unscaled).</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FixedStep);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabledValue && mb.owner.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) list.Add(mb);
			}
			return list;
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				List<Object> queue = destroyQueue;
				destroyQueue = new List<Object>();
				foreach (Object o in queue) DestroyNow(o);
			}
			if (pendingScene != null) LoadPendingScene();
		}

		static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			Scene scene = scenes[name];
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !go.keep) DestroyNow(go);
			building = true;
			try { scene.build(); }
			finally { building = false; }
			List<GameObject> made = pending;
			pending = new List<GameObject>();
			SceneName = name;
			SceneIndex = scene.index;
			levelLoadTime = time;
			MakeLive(made);
			foreach (MonoBehaviour mb in Behaviours()) Send(mb, "OnLevelWasLoaded", scene.index);
		}

		static void MakeLive(List<GameObject> made)
		{
			foreach (GameObject go in made) { go.live = true; objects.Add(go); }
			foreach (GameObject go in made)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
			}
		}

		/// <summary>Awake once, then OnEnable where the component is enabled.</summary>
		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
			if (mb.enabledValue && !mb.destroyed && mb.owner.activeInHierarchy) Send(mb, "OnEnable");
		}

		// ---- activity ---------------------------------------------------------------------

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfValue == value) return;
			bool was = go.activeInHierarchy;
			go.activeSelfValue = value;
			if (!go.live) return;
			if (was && !go.activeInHierarchy) Walk(go, mb => { if (mb.enabledValue && mb.awoken) Send(mb, "OnDisable"); StopCoroutines(mb); });
			else if (!was && go.activeInHierarchy) Walk(go, Wake);
		}

		/// <summary>Each component of the object and of its children whose own flag is on.</summary>
		static void Walk(GameObject go, Action<MonoBehaviour> action)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) action(mb);
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelfValue) Walk(child.gameObject, action);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledValue == value) return;
			b.enabledValue = value;
			if (!(b is MonoBehaviour mb) || b.owner == null || !b.owner.live || !b.owner.activeInHierarchy) return;
			if (!value && mb.awoken) Send(mb, "OnDisable");
			else if (value) Wake(mb);
		}

		// ---- destruction ------------------------------------------------------------------

		internal static void QueueDestroy(Object o) { if (o != null) destroyQueue.Add(o); }

		/// <summary>
		/// Destroying here never sends OnDestroy. Unity calls OnDestroy on each awoken script of a
		/// destroyed object, and on a destroyed script itself.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				bool active = go.activeInHierarchy && go.live;
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (active && c is MonoBehaviour mb && mb.enabledValue && mb.awoken) Send(mb, "OnDisable");
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour m) StopCoroutines(m);
					c.destroyed = true;
				}
				go.destroyed = true;
				if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				// A Transform is kept without any message. Unity logs an error when asked to
				// destroy a Transform component.
				if (c is Transform) return;
				if (c is MonoBehaviour mb)
				{
					if (c.owner.live && c.owner.activeInHierarchy && mb.enabledValue && mb.awoken) Send(mb, "OnDisable");
					StopCoroutines(mb);
				}
				c.destroyed = true;
				c.owner.components.Remove(c);
			}
			else o.destroyed = true;
		}

		// ---- finding ----------------------------------------------------------------------

		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { found.Add(go); continue; }
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		internal static GameObject Find(string name)
		{
			string trimmed = name.TrimStart('/');
			int slash = trimmed.IndexOf('/');
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				if (slash < 0) { if (go.name == trimmed) return go; continue; }
				if (go.transform.parent != null || go.name != trimmed.Substring(0, slash)) continue;
				Transform t = go.transform.Find(trimmed.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		// ---- messages ---------------------------------------------------------------------

		static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>The method of that name on the most derived type that declares one, private too,
		/// taking the given arguments or none.</summary>
		static MethodInfo FindMessage(Type type, string name, int argCount)
		{
			if (messageCache.TryGetValue((type, name, argCount), out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AnyInstance))
				{
					if (m.Name != name) continue;
					int count = m.GetParameters().Length;
					if (count == argCount) { found = m; break; }
					if (count == 0) found = m;
				}
			}
			messageCache[(type, name, argCount)] = found;
			return found;
		}

		/// <summary>Sends a message as Unity does: a missing method is fine, an IEnumerator result runs
		/// as a coroutine, and an exception is logged while the frame goes on.</summary>
		internal static void Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMessage(mb.GetType(), message, args.Length);
			if (m == null) return;
			object result = Invoke(mb, m, m.GetParameters().Length == 0 ? null : args);
			if (result is IEnumerator routine) StartCoroutine(mb, routine);
		}

		/// <summary>Sends the message to every script on the object.</summary>
		public static void SendToObject(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, message, args);
		}

		/// <summary>Calls a method by name on the script or its bases, private too (Invoke, string coroutines).</summary>
		internal static object CallMethod(MonoBehaviour mb, string name, object[] args)
		{
			for (Type t = mb.GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(AnyInstance))
					if (m.Name == name && m.GetParameters().Length == args.Length) return Invoke(mb, m, args);
			Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
			return null;
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		public static void LogException(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message;
			System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(e, false);
			foreach (System.Diagnostics.StackFrame f in trace.GetFrames())
			{
				MethodBase m = f.GetMethod();
				if (m == null || m.DeclaringType == null) continue;
				if (m.DeclaringType.Namespace == "System.Reflection") break;
				text += "\n  at " + m.DeclaringType.Name + "." + m.Name;
			}
			Output(text);
		}

		// ---- coroutines and Invoke ----------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; LogException(e); return; }
			object current = c.routine.Current;
			c.resumeFrame = frame + 1;
			c.resumeAt = 0;
			c.waitFor = null;
			if (current is WaitForSeconds wait) c.resumeAt = time + wait.seconds;
			else if (current is Coroutine other) c.waitFor = other;
			else if (current is IEnumerator nested) c.waitFor = StartCoroutine(c.owner, nested);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.owner.activeInHierarchy) { c.done = true; continue; }
				if (c.waitFor != null && !c.waitFor.done) continue;
				if (frame < c.resumeFrame || time < c.resumeAt - 1e-9) continue;
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void StopCoroutines(MonoBehaviour mb) { foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true; }

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			invocations.Add(new Invocation { owner = owner, method = method, at = time + delay });
		}

		static void RunInvocations()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (time < i.at - 1e-9) continue;
				invocations.Remove(i);
				if (!i.owner.destroyed) CallMethod(i.owner, i.method, new object[0]);
			}
		}

		/// <summary>For the stand-ins: runs the action a frame later, as an answer from the network comes
		/// after what the frame that asked for it destroyed is gone.</summary>
		internal static void NextFrame(Action action) { answers.Add((frame, action)); }

		static void RunAnswers()
		{
			List<(int frame, Action action)> due = answers.FindAll(a => a.frame < frame - 1);
			answers.RemoveAll(a => a.frame < frame - 1);
			foreach ((int f, Action action) in due)
			{
				try { action(); }
				catch (Exception e) { LogException(e); }
			}
		}

		// ---- physics ------------------------------------------------------------------------

		/// <summary>Bodies move by their velocity; a body's collider that starts to overlap another
		/// enabled collider sends OnCollisionEnter to both objects.</summary>
		static void PhysicsStep()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Object o in FindAll(typeof(Collider))) if (((Collider)o).enabled) colliders.Add((Collider)o);
			// Bodies move only by their velocity, with no gravity and no push apart on contact. In
			// Unity, a Rigidbody that uses gravity (the default) falls, and colliding bodies are
			// separated.
			foreach (Object o in FindAll(typeof(Rigidbody)))
			{
				Rigidbody body = (Rigidbody)o;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			foreach (Collider a in colliders)
			{
				if (a.gameObject.rigidbody == null) continue;
				foreach (Collider b in colliders)
				{
					if (a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					(Collider, Collider) pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					if (now.Add(pair) && !contacts.Contains(pair)) entered.Add(pair);
				}
			}
			contacts = now;
			// Only OnCollisionEnter is sent, once when a pair starts to overlap. Unity also sends
			// OnCollisionStay while the contact lasts and OnCollisionExit when it ends.
			foreach ((Collider a, Collider b) in entered)
			{
				if (a.destroyed || b.destroyed) continue;
				SendToObject(a.gameObject, "OnCollisionEnter", new Collision(b));
				if (!b.destroyed) SendToObject(b.gameObject, "OnCollisionEnter", new Collision(a));
			}
		}

		// ---- Instantiate ----------------------------------------------------------------------

		/// <summary>Copies the object's hierarchy and components. References into the copied hierarchy
		/// point to the copies; serialised data ([Serializable] classes, lists, arrays) is copied as
		/// Unity's serialiser does; private and [NonSerialized] script fields keep their initial values.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = CloneTree(source, null, map, made);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Transform || !(pair.Key is Component)) continue;
				if (pair.Key.GetType().Assembly == typeof(Engine).Assembly) CopyAll(pair.Key, pair.Value, map);
				else CopySerialized(pair.Key, pair.Value, pair.Key.GetType(), map);
				((Component)pair.Value).Cloned();
			}
			root.name = source.name + "(Clone)";
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation; }
			if (building) pending.AddRange(made);
			else MakeLive(made);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			map[source.transform] = copy.transform;
			made.Add(copy);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null) { copy.transform.parentValue = parent; parent.children.Add(copy.transform); }
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.owner = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) if (!child.destroyed) CloneTree(child.gameObject, copy.transform, map, made);
			return copy;
		}

		/// <summary>Engine and plug-in components: every field below Component, as the engine keeps them.</summary>
		static void CopyAll(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(AnyInstance))
				{
					if (f.IsInitOnly || f.DeclaringType == typeof(MonoBehaviour)) continue;
					object v = f.GetValue(from);
					f.SetValue(to, v is Object || v is Array || v is IList ? CopyValue(v, map) : v);
				}
			}
		}

		/// <summary>Script fields as Unity serialises them: public and not [NonSerialized].</summary>
		static void CopySerialized(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(AnyInstance))
				{
					// Only public fields are copied, so a private field marked [SerializeField]
					// keeps its initial value in the copy. Unity serialises such fields and copies
					// them on Instantiate.
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || !f.IsPublic || !Serializable(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Engine).Assembly && t.IsValueType) return true;
			return t.IsSerializable && t != typeof(object) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface && !t.IsGenericType;
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : v;
			if (v is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			object data = Activator.CreateInstance(v.GetType(), true);
			CopySerialized(v, data, v.GetType(), map);
			return data;
		}
	}
}
