// Stand-in for the Unity player loop: not Unity itself. It holds every live object, runs the script
// life cycle (Awake, OnEnable, Start, Update, coroutines, Invoke, LateUpdate, OnDisable, OnDestroy)
// on frames that the host and the tests drive with a fixed time step, loads scenes through a
// scene-building hook, and copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		/// <summary>Game time that each frame adds.</summary>
		public const float FrameTime = 1f / 32f;

		/// <summary>Builds the objects of a scene when it loads; a scene without a builder is blank.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>Scene names in build order, for loads by index.</summary>
		public static readonly List<string> BuildScenes = new List<string>();

		/// <summary>Every URL handed to Application.OpenURL.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		/// <summary>Exceptions that escaped a script, as Unity would log them.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Receives every Debug log line.</summary>
		public static Action<string> Log;

		internal static double time;
		internal static double levelLoadTime;
		internal static int frame;
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static Vector3 mousePosition;
		internal static bool mouseHeld, mouseDown;
		static bool mouseWasHeld;
		static GameObject mouseTarget;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(double at, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<(string name, bool additive, AsyncOperation op)> pendingLoads = new List<(string, bool, AsyncOperation)>();
		static List<GameObject> building;

		internal static readonly List<SceneRecord> scenes = new List<SceneRecord>();
		internal static SceneRecord activeScene = new SceneRecord("");

		internal static IEnumerable<GameObject> GameObjects { get { return objects.Where(g => !g.destroyed).ToList(); } }

		#region the player
		/// <summary>Ends the running player (PlayerPrefs are saved) and starts a fresh one with no scene
		/// and no objects, its PlayerPrefs read back from the file under persistentDataPath.</summary>
		public static void Reset()
		{
			PlayerPrefs.Save();
			foreach (var g in objects.ToList()) DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingStart.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			nextFrame.Clear();
			touches.Clear();
			scenes.Clear();
			Errors.Clear();
			OpenedURLs.Clear();
			activeScene = new SceneRecord("");
			mouseHeld = mouseDown = mouseWasHeld = false;
			mouseTarget = null;
			time = levelLoadTime = 0;
			frame = 0;
			Resources.cache.Clear();
			PlayerPrefs.Load();
		}

		/// <summary>Loads a scene at once, as the player does with the first scene.</summary>
		public static void LoadScene(string name) { DoLoad(name, false, null); }

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			frame++;
			// Game time moves by exactly FrameTime each frame, unlike Unity, where the step
			// follows the real frame length.
			time += FrameTime;
			RunStarts();
			foreach (var a in nextFrame.ToList())
			{
				nextFrame.Remove(a);
				Guard(a);
			}
			MouseEvents();
			// No FixedUpdate or OnGUI is sent in this stub, unlike Unity; a script gets only
			// Update and LateUpdate each frame.
			foreach (var b in Live()) if (b.started && b.onenabled) Call(b, "Update");
			foreach (var inv in invokes.Where(i => i.at <= time).ToList())
			{
				invokes.Remove(inv);
				if (inv.target != null) Send(inv.target, inv.method, null);
			}
			foreach (var c in coroutines.ToList())
				if (!c.endOfFrame && c.lastframe != frame && c.Ready()) Resume(c);
			foreach (var b in Live()) if (b.started && b.onenabled) Call(b, "LateUpdate");
			foreach (var c in coroutines.ToList())
				if (c.endOfFrame)
				{
					c.endOfFrame = false;
					Resume(c);
				}
			// A touch set with SetTouches is seen by one frame only; unlike a touch in Unity, it
			// does not carry over while held.
			touches.Clear();
			mouseDown = false;
			foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();
			foreach (var load in pendingLoads.ToList())
			{
				pendingLoads.Remove(load);
				DoLoad(load.name, load.additive, load.op);
			}
		}

		/// <summary>Runs frames for the given game time.</summary>
		public static void Run(float seconds)
		{
			double end = time + seconds - FrameTime / 2;
			while (time < end) Step();
		}

		/// <summary>Runs frames until the condition holds; false if it did not within the game time given.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds = 60f)
		{
			double end = time + seconds;
			while (!condition())
			{
				if (time >= end) return false;
				Step();
			}
			return true;
		}

		/// <summary>Touches that the next frame sees, in screen pixels.</summary>
		public static void SetTouches(params Touch[] list)
		{
			touches.Clear();
			touches.AddRange(list);
		}

		/// <summary>Moves the mouse and holds or releases its button for the next frame.</summary>
		public static void SetMouse(Vector3 position, bool held)
		{
			mousePosition = position;
			mouseDown = held && !mouseHeld;
			mouseHeld = held;
		}

		/// <summary>Sends OnApplicationPause to every active script, as when the app goes to the background and back.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (var b in Live()) Send(b, "OnApplicationPause", paused);
		}

		/// <summary>Runs an action at the start of the next frame.</summary>
		public static void NextFrame(Action action) { nextFrame.Add(action); }
		#endregion

		#region objects
		internal static void Register(GameObject g)
		{
			objects.Add(g);
			g.scene = activeScene;
			building?.Add(g);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static Component AddComponent(GameObject g, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!g.components.Any(c => req.type.IsInstanceOfType(c))) AddComponent(g, req.type);
			var comp = (Component)Activator.CreateInstance(type, true);
			Defaults(comp, type, 0);
			comp.go = g;
			g.components.Add(comp);
			// While a scene or a copy is being built, a script added here wakes only when that
			// build ends, whereas Unity runs Awake inside AddComponent.
			if (comp is MonoBehaviour mb && g.activeInHierarchy && building == null) Wake(mb);
			return comp;
		}

		/// <summary>Awake (once), then OnEnable for an enabled script on an active object.</summary>
		static void Wake(MonoBehaviour b)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.onenabled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.onenabled = true;
				Call(b, "OnEnable");
				if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
			}
		}

		static void Sleep(MonoBehaviour b)
		{
			if (!b.onenabled) return;
			b.onenabled = false;
			Call(b, "OnDisable");
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToList())
				foreach (var d in Tree(child.gameObject)) yield return d;
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (building != null || g.activeInHierarchy == was) return;
			foreach (var d in Tree(g).ToList())
				foreach (var b in d.components.OfType<MonoBehaviour>().ToList())
				{
					if (g.activeInHierarchy)
						Wake(b);
					else if (!d.activeInHierarchy)
					{
						Sleep(b);
						StopCoroutines(b, c => true);
					}
				}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || building != null || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(mb);
			else Sleep(mb);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 8 && pendingStart.Count > 0; pass++)
				foreach (var b in pendingStart.ToList())
				{
					pendingStart.Remove(b);
					if (b.started || b.destroyed || !b.onenabled) continue;
					b.started = true;
					var r = Call(b, "Start");
					if (r is IEnumerator e) StartCoroutine(b, e, "Start");
				}
		}

		internal static void Destroy(Object o)
		{
			if (!ReferenceEquals(o, null) && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				bool was = g.activeInHierarchy;
				var tree = Tree(g).ToList();
				foreach (var d in tree)
					foreach (var b in d.components.OfType<MonoBehaviour>().ToList())
						if (was) Sleep(b);
				foreach (var d in tree)
				{
					foreach (var b in d.components.OfType<MonoBehaviour>().ToList())
						if (b.awoken) Call(b, "OnDestroy");
					foreach (var c in d.components) c.destroyed = true;
					d.destroyed = true;
					StopCoroutinesOf(c => c.owner.go == d);
					objects.Remove(d);
				}
				g.transform.parentTf?.children.Remove(g.transform);
				g.transform.parentTf = null;
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b)
				{
					Sleep(b);
					if (b.awoken) Call(b, "OnDestroy");
					StopCoroutinesOf(r => r.owner == b);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else
				o.destroyed = true;
		}
		#endregion

		#region scripts
		/// <summary>Finds a method by name on the type or its bases, public or not, as Unity finds messages.</summary>
		internal static MethodInfo FindMessage(Type type, string name)
		{
			var key = (type, name);
			if (!messages.TryGetValue(key, out var m))
			{
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
						.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				messages[key] = m;
			}
			return m;
		}

		static object Call(Object target, string name)
		{
			var m = FindMessage(target.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return null;
			object result = null;
			Guard(() => result = m.Invoke(target, null));
			return result;
		}

		/// <summary>Calls a message with no argument or with one; false if the target has no such method.</summary>
		internal static bool Send(Object target, string name, object value)
		{
			var m = FindMessage(target.GetType(), name);
			if (m == null) return false;
			var args = m.GetParameters().Length == 0 ? null : new[] { value };
			Guard(() =>
			{
				var r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, name);
			});
			return true;
		}

		static void Guard(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				var inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
				Errors.Add(inner);
				Log?.Invoke("Exception: " + inner);
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add((time + delay, target, method));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, root = routine, method = method };
			c.stack.Push(routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			StopCoroutinesOf(c => c.owner == owner && which(c));
		}

		static void StopCoroutinesOf(Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.Where(which).ToList())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		/// <summary>Runs a coroutine up to its next yield and records what it waits for.</summary>
		static void Resume(Coroutine c)
		{
			if (c.done) return;
			c.lastframe = frame;
			c.wait = null;
			c.resumeAt = 0;
			while (c.stack.Count > 0)
			{
				var top = c.stack.Peek();
				bool more = false, failed = true;
				Guard(() =>
				{
					more = top.MoveNext();
					failed = false;
				});
				if (failed) break;
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object y = top.Current;
				switch (y)
				{
					case CustomYieldInstruction cy:
						c.wait = () => !cy.keepWaiting;
						return;
					case IEnumerator nested:
						c.stack.Push(nested);
						continue;
					case Coroutine other:
						c.wait = () => other.done;
						return;
					case WaitForSeconds w:
						c.resumeAt = time + w.seconds;
						return;
					case WaitForEndOfFrame _:
						c.endOfFrame = true;
						return;
					case AsyncOperation op:
						c.wait = () => op.isDone;
						return;
					case WWW www:
						c.wait = () => www.isDone;
						return;
					default:
						return;
				}
			}
			c.done = true;
			coroutines.Remove(c);
		}
		#endregion

		#region scenes
		internal static void QueueLoad(string name, bool additive, AsyncOperation op)
		{
			pendingLoads.Add((name, additive, op));
		}

		internal static void UnloadScene(SceneRecord scene)
		{
			foreach (var g in objects.Where(g => g.scene == scene && g.transform.parent == null && !g.persistent).ToList())
				DestroyNow(g);
			scenes.Remove(scene);
		}

		static void DoLoad(string name, bool additive, AsyncOperation op)
		{
			if (!additive)
			{
				foreach (var s in scenes.ToList()) UnloadScene(s);
				levelLoadTime = time;
			}
			var scene = new SceneRecord(name);
			scenes.Add(scene);
			var previous = activeScene;
			activeScene = scene;
			building = new List<GameObject>();
			try
			{
				Guard(() => SceneBuilder?.Invoke(name));
			}
			finally
			{
				var built = building;
				building = null;
				if (additive) activeScene = previous;
				foreach (var g in built.ToList())
					foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
						Wake(b);
				if (op != null) op.done = true;
				Log?.Invoke("Scene loaded: " + name);
			}
		}
		#endregion

		#region Instantiate
		internal static Object Instantiate(Object original)
		{
			var map = new Dictionary<Object, Object>();
			// Only a GameObject or a component can be copied here; any other Object, such as a
			// ScriptableObject that Unity can instantiate, fails this cast.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var building0 = building;
			building = building0 ?? new List<GameObject>();
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform))
						CopyFields(from, pair.Value, from.GetType(), map);
			}
			finally
			{
				var made = building;
				building = building0;
				// Copies made inside a scene builder wake with the rest of the scene after the
				// builder returns, whereas Unity runs Awake inside Instantiate.
				if (building0 == null)
					foreach (var g in made)
						foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
							Wake(b);
			}
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			var to = new GameObject(parent == null ? from.name + "(Clone)" : from.name);
			to.layer = from.layer;
			to.tag = from.tag;
			if (!from.activeSelf) to.SetActive(false);
			map[from] = to;
			map[from.transform] = to.transform;
			to.transform.SetParent(parent, false);
			to.transform.localPosition = from.transform.localPosition;
			to.transform.localRotation = from.transform.localRotation;
			to.transform.localScale = from.transform.localScale;
			foreach (var c in from.components.Where(c => !(c is Transform)))
			{
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.go = to;
				to.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in from.transform.children.ToList()) CopyTree(child.gameObject, to.transform, map);
			return to;
		}

		/// <summary>Copies the serialized fields, as Unity does, pointing references inside the copy at their copies.</summary>
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(to, CloneValue(f.GetValue(from), f.FieldType, map));
		}

		/// <summary>Unity never leaves a serialized string, list, array or serializable class null: fills such fields.</summary>
		static void Defaults(object target, Type type, int depth)
		{
			for (var t = type; depth < 7 && t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ft = f.FieldType;
					if (!Serialized(f) || ft.IsValueType || typeof(Object).IsAssignableFrom(ft) || f.GetValue(target) != null) continue;
					object v = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : New(ft);
					if (!(v is string) && !(v is IList)) Defaults(v, ft, depth + 1);
					f.SetValue(target, v);
				}
		}

		/// <summary>A new object of a serializable type, made without a constructor when it has no parameterless one.</summary>
		internal static object New(Type type)
		{
			return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return SerializableType(f.FieldType);
		}

		internal static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			return t.IsSerializable && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CloneValue(object v, Type type, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (v is string || type.IsPrimitive || type.IsEnum) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), type.GetElementType(), map), i);
				return na;
			}
			if (v is IList list)
			{
				var nl = (IList)Activator.CreateInstance(type);
				var et = type.GetGenericArguments()[0];
				foreach (var e in list) nl.Add(CloneValue(e, et, map));
				return nl;
			}
			var copy = New(type);
			CopyFields(v, copy, type, map);
			return copy;
		}
		#endregion

		#region input
		/// <summary>OnMouseDown and OnMouseDrag for the collider under the mouse, as Unity sends them.</summary>
		static void MouseEvents()
		{
			// Only these two messages are sent in this stub; Unity also sends OnMouseUp,
			// OnMouseEnter, OnMouseOver and OnMouseExit.
			if (mouseDown)
			{
				var cam = Camera.main;
				Vector2 p = cam == null ? (Vector2)mousePosition : (Vector2)cam.ScreenToWorldPoint(mousePosition);
				// Only 2D colliders are tested here, so a 3D Collider never gets OnMouseDown, as
				// it would in Unity.
				mouseTarget = Physics2D.OverlapPoint(p)?.gameObject;
				mouseTarget?.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
			else if (mouseHeld && mouseWasHeld && mouseTarget != null)
				mouseTarget.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
			mouseWasHeld = mouseHeld;
		}
		#endregion
	}

	/// <summary>A loaded scene's record.</summary>
	internal sealed class SceneRecord
	{
		internal readonly string name;

		internal SceneRecord(string name)
		{
			this.name = name;
		}
	}
}
