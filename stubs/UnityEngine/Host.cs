// Stand-in for Unity's engine (UnityEngine): the player loop. Scenes, prefabs, the lifecycle
// messages, coroutines, frames, the 2D trigger pass and renderer visibility. The host program
// (example/ and the tests) drives it; the game's scripts never call Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static int order;
		static bool loading, prefabMode, inFrame;
		static int pendingScene = -1;

		internal static double time;
		internal static int frameCount;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static Touch[] touches = new Touch[0];
		static readonly Queue<Touch[]> pendingTouches = new Queue<Touch[]>();

		/// <summary>Every line Debug printed since the last Reset.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Whether Debug lines are also written to the console.</summary>
		public static bool Echo = true;
		public static bool QuitRequested { get; internal set; }
		/// <summary>What OnGUI drew in the last frame ("Label: ...", "Button: ...", "Slider: ...").</summary>
		public static readonly List<string> GuiDrawn = new List<string>();
		internal static string guiPress;
		internal static float? guiSlider;

		// ---------------------------------------------------------------- host API

		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) MarkDestroyed(go);
			foreach (ScriptableObject so in scriptables) so.destroyed = true;
			scene.Clear(); behaviours.Clear(); coroutines.Clear(); scriptables.Clear();
			prefabs.Clear(); scenes.Clear(); touching.Clear(); ignored.Clear();
			keysDown.Clear(); pendingKeys.Clear(); pendingTouches.Clear(); touches = new Touch[0];
			Log.Clear(); GuiDrawn.Clear(); guiPress = null; guiSlider = null;
			time = 0; frameCount = 0; order = 0; pendingScene = -1;
			loading = prefabMode = inFrame = false;
			QuitRequested = false;
			Application.targetFrameRate = 60;
			AudioListener.volume = 1f;
			PlayerPrefs.Reload();
			VoxelBusters.NativePlugins.UI.Reset();
			Tapdaq.AdManager.Reset();
			I2.Loc.LocalizationManager.Reset();
		}

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }

		/// <summary>Builds a prefab template outside the scene: it gets no messages and Find* skip it.</summary>
		public static GameObject Prefab(string path, Action<GameObject> build)
		{
			prefabMode = true;
			try
			{
				var root = new GameObject(path);
				build(root);
				prefabs[path] = root;
				return root;
			}
			finally { prefabMode = false; }
		}

		internal static GameObject LoadPrefab(string path) { prefabs.TryGetValue(path, out GameObject go); return go; }

		/// <summary>Destroys the scene (but DontDestroyOnLoad objects) and builds scene index again.</summary>
		public static void LoadScene(int index)
		{
			// Called from inside a frame, the load is put off until that frame ends. Called from
			// the host between frames, it happens at once. Unity finishes a LoadScene only in a
			// later frame.
			if (inFrame) { pendingScene = index; return; }
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) Destroy(go);
			touching.Clear();
			loading = true;
			// An index that was never registered throws KeyNotFoundException here, whereas Unity
			// logs an error and loads nothing.
			try { scenes[index](); }
			finally { loading = false; }
			// Awake for every active object in creation order, then OnEnable.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && !mb.awakeCalled && mb.gameObject.activeInHierarchy)
				{
					mb.awakeCalled = true;
					Call(mb, "Awake");
				}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awakeCalled && !mb.enableCalled && mb.isActiveAndEnabled)
				{
					mb.enableCalled = true;
					Call(mb, "OnEnable");
				}
		}

		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
		/// <summary>Queues the touches of one coming frame (a frame with none between).</summary>
		public static void QueueTouches(params Touch[] frame) { pendingTouches.Enqueue(frame); }
		public static void PressGuiButton(string text) { guiPress = text; }
		public static void SetGuiSlider(float value) { guiSlider = value; }
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused);
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		/// <summary>One frame: Start, FixedUpdate, the trigger pass, Update, coroutines, visibility, OnGUI.</summary>
		public static void Step()
		{
			inFrame = true;
			try
			{
				frameCount++;
				time += Time.deltaTime;
				keysDown.Clear(); keysDown.UnionWith(pendingKeys); pendingKeys.Clear();
				touches = pendingTouches.Count > 0 ? pendingTouches.Dequeue() : new Touch[0];

				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.startCalled && mb.awakeCalled && mb.isActiveAndEnabled)
					{
						mb.startCalled = true;
						object r = Call(mb, "Start");
						if (r is IEnumerator e) StartCoroutine(mb, e);
					}
				// FixedUpdate runs exactly once per frame here, and coroutines waiting on
				// WaitForFixedUpdate resume right after it. Unity runs FixedUpdate zero or more
				// times per frame, depending on its fixed timestep.
				ForEachActive("FixedUpdate");
				foreach (Coroutine c in coroutines.ToArray())
					if (!c.done && c.waitFixed) { c.waitFixed = false; Advance(c); }
				// Only OnTriggerEnter2D is sent, on the first frame a pair's boxes overlap. Unity
				// also sends OnTriggerStay2D and OnTriggerExit2D, which this stub never calls.
				Triggers();
				ForEachActive("Update");
				foreach (Coroutine c in coroutines.ToArray())
					if (!c.done && !c.waitFixed && c.resumeFrame <= frameCount && time + 1e-6 >= c.resumeAt
						&& (c.waitFor == null || c.waitFor.done))
						Advance(c);
				coroutines.RemoveAll(c => c.done);
				Visibility();
				GuiDrawn.Clear();
				ForEachActive("OnGUI");
				guiPress = null; guiSlider = null;
			}
			finally { inFrame = false; }
			if (pendingScene >= 0)
			{
				int s = pendingScene;
				pendingScene = -1;
				LoadScene(s);
			}
		}

		static void ForEachActive(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.startCalled && mb.isActiveAndEnabled) Call(mb, message);
		}

		// ---------------------------------------------------------------- objects

		internal static void Register(GameObject go)
		{
			go.order = order++;
			if (prefabMode) go.isTemplate = true;
			else scene.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToArray(); }

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && !c.gameObject.isTemplate)
			{
				mb.order = order++;
				behaviours.Add(mb);
				if (!loading) Sync(c.gameObject, false);
			}
		}

		/// <summary>Brings Awake/OnEnable/OnDisable and coroutines in line with the objects' active state.</summary>
		internal static void Sync(GameObject go, bool recurse = true)
		{
			if (go.isTemplate || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (loading && !mb.awakeCalled) continue;
				if (active && !mb.awakeCalled)
				{
					mb.awakeCalled = true;
					Call(mb, "Awake");
				}
				bool enable = mb.awakeCalled && mb.isActiveAndEnabled;
				if (enable && !mb.enableCalled)
				{
					mb.enableCalled = true;
					Call(mb, "OnEnable");
				}
				else if (!enable && mb.enableCalled)
				{
					mb.enableCalled = false;
					Call(mb, "OnDisable");
				}
				if (!go.activeInHierarchy) StopCoroutines(mb, x => true);
			}
			if (recurse)
				foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in scene.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		internal static Object[] FindAll(Type type, bool includeInactive)
		{
			var found = new List<Object>();
			foreach (GameObject go in scene.ToArray())
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Type element = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			var result = (Object[])Array.CreateInstance(element, found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}

		/// <summary>
		/// Destruction happens inside the call, with OnDisable and OnDestroy run immediately.
		/// Unity's Destroy waits until the end of the current frame, so later code in the same
		/// frame still sees the object there but not here.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			scene.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
				if (mb.awakeCalled) Call(mb, "OnDestroy");
				StopCoroutines(mb, x => true);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		/// <summary>Deep-copies a GameObject hierarchy; fields pointing into it point to the copies.</summary>
		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.CloneShallow();
			var map = new Dictionary<Object, Object>();
			var clones = new List<Component>();
			GameObject copy = Clone(src, null, map, clones);
			copy.name = src.name + "(Clone)";
			foreach (Component c in clones) Remap(c, map);
			foreach (Component c in clones)
				if (c is MonoBehaviour mb && !copy.isTemplate)
				{
					mb.order = order++;
					behaviours.Add(mb);
				}
			if (!loading) Sync(copy);
			return original is Component oc ? map[oc] : copy;
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> clones)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.activeSelfFlag = src.activeSelfFlag;
			Transform t = go.transform;
			t._parent = parent;
			if (parent != null) parent.children.Add(t);
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				// Every instance field is copied, private and non-serialized ones included, before
				// Remap points references at the copies. Unity's Instantiate copies only
				// serialized fields and leaves the rest at their defaults.
				var copy = (Component)c.CloneShallow();
				copy.gameObject = go;
				if (copy is MonoBehaviour mb) mb.awakeCalled = mb.enableCalled = mb.startCalled = false;
				go.components.Add(copy);
				map[c] = copy;
				clones.Add(copy);
			}
			foreach (Transform child in src.transform.children) Clone(child.gameObject, t, map, clones);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "_gameObject") continue;
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (v is Array arr && !(v is string))
					{
						var copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType)
					{
						var copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
						f.SetValue(c, copy);
					}
				}
		}

		// ---------------------------------------------------------------- messages

		static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			var key = (type, name + (withArgument ? "/1" : "/0"));
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0)) { found = m; break; }
			if (found == null && withArgument) found = FindMethod(type, name, false);
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message method by name whatever its access; exceptions are logged as Unity does.</summary>
		internal static object Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArg || arg != null);
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogError(name + ": " + e.Message);
				return null;
			}
		}
		static object Call(MonoBehaviour mb, string name, bool arg) { return Call(mb, name, arg, true); }

		internal static void SendMessage(GameObject go, string name, object value)
		{
			// A component without the method is skipped silently, whereas Unity's SendMessage by
			// default logs an error when no receiver is found.
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, name, value);
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			string typeName = routine.GetType().Name;
			int close = typeName.IndexOf('>');
			var c = new Coroutine
			{
				routine = routine, owner = owner,
				methodName = typeName.StartsWith("<") && close > 1 ? typeName.Substring(1, close - 1) : typeName
			};
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				more = false;
			}
			if (!more) { c.done = true; return; }
			if (c.done) return;
			object y = c.routine.Current;
			c.waitFor = null; c.waitFixed = false; c.resumeAt = 0; c.resumeFrame = frameCount + 1;
			if (y is WaitForSeconds w) { c.resumeAt = time + w.seconds; c.resumeFrame = 0; }
			else if (y is WaitForFixedUpdate) c.waitFixed = true;
			else if (y is Coroutine other) { c.waitFor = other; c.resumeFrame = 0; }
			else if (y is IEnumerator nested)
			{
				c.child = StartCoroutine(c.owner, nested);
				c.waitFor = c.child;
				c.resumeFrame = 0;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == owner && !c.done && match(c))
					for (Coroutine x = c; x != null; x = x.child) x.done = true;
		}

		// ---------------------------------------------------------------- physics and rendering

		static void Triggers()
		{
			var colliders = new List<Collider2D>();
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider2D col && col.enabled && !col.destroyed) colliders.Add(col);
			var now = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D)>();
			var boxes = new List<(Collider2D col, Vector2 c, Vector2 h)>();
			foreach (Collider2D col in colliders)
				if (col.Bounds(out Vector2 center, out Vector2 half)) boxes.Add((col, center, half));
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					var (a, ac, ah) = boxes[i];
					var (b, bc, bh) = boxes[j];
					if (Math.Abs(ac.x - bc.x) >= ah.x + bh.x || Math.Abs(ac.y - bc.y) >= ah.y + bh.y) continue;
					if (a.gameObject == b.gameObject || ignored.Contains((a, b)) || ignored.Contains((b, a))) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			touching.Clear();
			touching.UnionWith(now);
			foreach (var (a, b) in entered)
			{
				if (a.enabled && !a.destroyed) SendMessage(a.gameObject, "OnTriggerEnter2D", b);
				if (b.enabled && !b.destroyed) SendMessage(b.gameObject, "OnTriggerEnter2D", a);
			}
		}

		static void Visibility()
		{
			foreach (GameObject go in scene.ToArray())
			{
				if (go.destroyed) continue;
				foreach (Component c in go.components.ToArray())
					if (c is Renderer r)
					{
						bool visible = r.isVisible;
						// Only OnBecameInvisible is sent, when a renderer goes from visible to not
						// visible. Unity also sends OnBecameVisible, which this stub never does.
						if (r.wasVisible && !visible && go.activeInHierarchy) SendMessage(go, "OnBecameInvisible", null);
						r.wasVisible = visible;
					}
			}
		}
	}
}
