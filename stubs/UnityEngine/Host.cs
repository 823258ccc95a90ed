// Plain stand-in for the Unity engine (namespace UnityEngine), not the real one.
// Host is the part Unity's player would do: it keeps the scene, loads the levels the host
// registered, runs frames (Awake, Start, physics, mouse events, Update, coroutines, destroys)
// and takes the input and settings of each frame. The example program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly object NoValue = new object();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> needAwake = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static string pendingLevel;
		static GUITexture mouseOver;

		// What the scripts printed (Debug.Log, print) and the errors, in order.
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static bool Echo = true;
		public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? System.IO.Path.Combine(Environment.CurrentDirectory, "savedata");
		public static int qualityLevel = 3;
		public static bool quitRequested;
		public static event Action<string> LevelLoaded;

		// Forgets the scene, levels, time, input and log; prefs are read again from persistentDataPath.
		public static void Reset()
		{
			ClearScene();
			levels.Clear(); resources.Clear(); Log.Clear(); Errors.Clear();
			pendingLevel = null; quitRequested = false; LevelLoaded = null;
			Application.loadedLevelName = "";
			Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
			Screen.showCursor = true;
			// The generator gets a fixed seed here, so every run draws the same numbers, unlike
			// Unity, which seeds it differently each run.
			Random.source = new System.Random(0);
		}

		public static void AddLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void AddResource(string name, Object asset) { resources[name] = asset; }

		// Takes a built object out of the scene: it becomes an asset to instantiate, as a prefab is.
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.transform.Descendants())
			{
				t.gameObject.inScene = false;
				objects.Remove(t.gameObject);
				needAwake.RemoveAll(b => b.owner == t.gameObject);
			}
			return go;
		}

		// Loads a level now: the old scene goes, the registered builder makes the new one, Awake runs.
		public static void LoadLevel(string name)
		{
			int index = levels.FindIndex(l => l.Key == name);
			if (index < 0) { LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject go in objects.ToList()) Kill(go);
			ClearScene();
			Application.loadedLevelName = name;
			levels[index].Value();
			AwakePending();
			if (LevelLoaded != null) LevelLoaded(name);
		}
		static void ClearScene()
		{
			objects.Clear(); needAwake.Clear(); coroutines.Clear(); destroyQueue.Clear();
			Physics.Reset(); mouseOver = null;
		}
		internal static void RequestLevel(string name) { pendingLevel = name; }
		internal static string LevelName(int index) { return index >= 0 && index < levels.Count ? levels[index].Key : "#" + index; }

		public static void Frame() { Frame(1f / 60f); }
		public static void Frame(float seconds)
		{
			Time.Advance(seconds);
			Input.BeginFrame();
			AwakePending();
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.enabled).ToList())
			{
				b.started = true;
				Invoke(b, "Start", NoValue);
			}
			// Physics advances exactly once a frame by that frame's delta, unlike Unity, which
			// steps physics on its own fixed timestep, zero or more times a frame.
			Physics.Step(Time.deltaTime);
			MouseEvents();
			// Only Start and Update are called in a frame; no LateUpdate follows, unlike Unity,
			// which calls it on each active script after every Update.
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.enabled).ToList())
				if (!b.destroyed && b.gameObject.activeInHierarchy && b.enabled) Invoke(b, "Update", NoValue);
			RunCoroutines();
			foreach (Object o in destroyQueue.ToList()) Kill(o);
			destroyQueue.Clear();
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadLevel(level); }
		}
		public static void Run(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += 1f / 60f) Frame(); }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed && b.awoken);
		}

		internal static void AwakePending()
		{
			foreach (MonoBehaviour b in needAwake.ToList())
			{
				if (b.destroyed || !b.gameObject.activeInHierarchy || b.awoken) continue;
				b.awoken = true;
				needAwake.Remove(b);
				Invoke(b, "Awake", NoValue);
			}
		}

		/// <summary>
		/// Destroying marks and unlinks objects and components but sends no OnDisable or OnDestroy,
		/// unlike Unity, which calls both on the scripts it destroys.
		/// </summary>
		static void Kill(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = o as Component;
				if (c == null || c.destroyed) return;
				c.destroyed = true;
				c.owner.components.Remove(c);
				return;
			}
			if (go.destroyed) return;
			foreach (Transform t in go.transform.Descendants().ToList())
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
				objects.Remove(t.gameObject);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		// Instantiate: copies the hierarchy and the public fields, pointing references inside it at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.localPosition = position.Value;
			if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			AwakePending();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag; copy.selfActive = source.selfActive;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			if (parent != null) { parent.children.Add(ct); SetParentField(ct, parent); }
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			foreach (Component c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in st.children) CloneTree(child.gameObject, ct, map);
			return copy;
		}

		static readonly FieldInfo parentField = typeof(Transform).GetField("parentTransform", BindingFlags.NonPublic | BindingFlags.Instance);
		static void SetParentField(Transform t, Transform parent) { parentField.SetValue(t, parent); }

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				if (script && (type == typeof(MonoBehaviour) || type == typeof(Behaviour))) break;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
					// A script's non-public fields are never copied, even those marked
					// SerializeField, unlike Unity's Instantiate, which copies such fields.
					if (script && !f.IsPublic) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		// As Unity's serializer does, a script's unset public strings read "" and its arrays are empty.
		internal static void InitSerialized(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType.IsArray) f.SetValue(c, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null)) return map.ContainsKey(obj) ? map[obj] : value is Material ? new Material((Material)value) : value;
			System.Array array = value as System.Array;
			if (array == null) return value;
			System.Array result = System.Array.CreateInstance(array.GetType().GetElementType(), array.Length);
			for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map), i);
			return result;
		}

		// SendMessage and friends: every script of each object that has the method, private ones too.
		internal static void Deliver(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					if (!b.destroyed) received |= Invoke(b, method, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				LogError("SendMessage " + method + " has no receiver!");
		}

		static MethodInfo FindMethod(Type type, string name, bool withValue)
		{
			for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo[] found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length == (withValue ? 1 : 0) ? 0 : 1).ToArray();
				if (found.Length > 0) return found[0];
			}
			return null;
		}

		internal static bool Invoke(MonoBehaviour b, string name, object value)
		{
			bool withValue = value != NoValue;
			MethodInfo m = FindMethod(b.GetType(), name, withValue);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[0];
			if (ps.Length == 1)
			{
				if (!withValue) { LogError("Failed to call function " + name + " of class " + b.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1."); return true; }
				Type want = ps[0].ParameterType;
				if (value != null && !want.IsInstanceOfType(value) && value is IConvertible && typeof(IConvertible).IsAssignableFrom(want))
					value = Convert.ChangeType(value, want);
				args = new[] { value };
			}
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (Time.time < c.resumeAt || c.steppedFrame == Time.frameCount) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine c)
		{
			c.resumeAt = 0; c.steppedFrame = Time.frameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); c.done = true; return; }
			// Only a yielded WaitForSeconds delays the next step. Any other yielded value,
			// including another coroutine, resumes on the next frame, unlike Unity, which waits
			// for a yielded coroutine to finish.
			if (!more) c.done = true;
			else if (c.routine.Current is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.routine.Current).seconds;
		}

		// OnMouseEnter, OnMouseExit and OnMouseDown for the front GUITexture under the mouse.
		static void MouseEvents()
		{
			GUITexture over = objects.Where(g => g.activeInHierarchy).Select(g => g.guiTexture)
				.Where(t => t != null && t.enabled && t.HitTest(Input.mousePosition))
				.OrderByDescending(t => t.transform.position.z).FirstOrDefault();
			if (over != mouseOver)
			{
				if (mouseOver) Deliver(new[] { mouseOver.gameObject }, "OnMouseExit", NoValue, SendMessageOptions.DontRequireReceiver);
				mouseOver = over;
				if (over) Deliver(new[] { over.gameObject }, "OnMouseEnter", NoValue, SendMessageOptions.DontRequireReceiver);
			}
			if (over && Input.GetMouseButtonDown(0)) Deliver(new[] { over.gameObject }, "OnMouseDown", NoValue, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Print(string line) { Log.Add(line); if (Echo) Console.WriteLine(line); }
		internal static void LogError(string line) { Errors.Add(line); Print(line); }
	}
}
