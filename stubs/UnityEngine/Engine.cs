// Stand-in for the part of Unity that hosts the scripts: the scene list, prefabs, waking, the
// frame loop (fixed steps, Update, Invoke, coroutines, deferred Destroy), message delivery and
// Instantiate, plus Time, Input (a device stand-in set by the host), Screen, Application and
// Debug. A host program (the example, the tests) builds a scene in code and calls Host.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the host program calls: build objects, mark prefabs, run frames, start over.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// Exceptions that escaped a script's callback; Unity logs them and goes on.
		/// </summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// <summary>
		/// Takes the object and its descendants out of the scene: not found, not woken, not
		/// updated, only copied by Instantiate.
		/// </summary>
		public static GameObject Prefab(GameObject root)
		{
			Engine.MakePrefab(root);
			return root;
		}

		/// <summary>
		/// One frame of dt seconds: fixed steps, Update, due Invoke calls and coroutines, then the
		/// pending Destroys.
		/// </summary>
		public static void Frame(float dt = 0.02f) { Engine.Frame(dt); }

		public static void Run(float seconds, float dt = 0.02f)
		{
			for (int i = (int)Math.Round(seconds / dt); i > 0; i--) Engine.Frame(dt);
		}

		/// <summary>
		/// An empty scene at time 0, with no input.
		/// </summary>
		public static void Reset() { Engine.Reset(); }
	}

	public static class Time
	{
		internal static double frameTime;
		internal static double fixedTime;
		internal static bool inFixedStep;
		internal static float frameDelta;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float time { get { return (float)(inFixedStep ? fixedTime : frameTime); } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
	}

	/// <summary>
	/// A device stand-in: axes, buttons, keys and the mouse position are what the host set.
	/// </summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, int> pressedAtFrame = new Dictionary<string, int>();

		public static Vector3 mousePosition;

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		/// <summary>
		/// Holds or releases a button or key; a press counts as down on the next frame only.
		/// </summary>
		public static void SetButton(string buttonName, bool held)
		{
			if (!held) pressedAtFrame.Remove(buttonName);
			else if (!pressedAtFrame.ContainsKey(buttonName)) pressedAtFrame[buttonName] = Engine.frame;
		}

		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetButton(string buttonName) { return pressedAtFrame.ContainsKey(buttonName); }
		public static bool GetKey(string name) { return GetButton(name); }
		public static bool GetButtonDown(string buttonName) { int f; return pressedAtFrame.TryGetValue(buttonName, out f) && f == Engine.frame; }

		internal static void Reset()
		{
			axes.Clear();
			pressedAtFrame.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public static class Application
	{
		/// <summary>
		/// The level last asked for; scenes are not part of this stand-in.
		/// </summary>
		public static int loadedLevel;

		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			Debug.Log("LoadLevel " + index);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal int resumeFrame;
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
		static readonly List<Tuple<Object, double>> pendingDestroy = new List<Tuple<Object, double>>();
		static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<Tuple<Type, string, bool>, MethodInfo> receivers = new Dictionary<Tuple<Type, string, bool>, MethodInfo>();
		internal static int frame;
		static bool playing;
		static int building;

		internal static void Reset()
		{
			scene.Clear();
			pendingWake.Clear();
			pendingDestroy.Clear();
			invokes.Clear();
			coroutines.Clear();
			Host.exceptions.Clear();
			Physics.ignored.Clear();
			Input.Reset();
			frame = 0;
			playing = false;
			building = 0;
			Time.frameTime = Time.fixedTime = 0;
			Time.frameDelta = 0;
			Time.timeScale = 1f;
			Application.loadedLevel = 0;
		}

		internal static void Register(GameObject go) { scene.Add(go); }

		internal static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			scene.Remove(go);
			pendingWake.RemoveAll(mb => mb.gameObject == go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		internal static GameObject Find(Predicate<GameObject> match) { return scene.Find(go => go.Live && match(go)); }

		internal static GameObject[] FindAll(Predicate<GameObject> match) { return scene.Where(go => go.Live && match(go)).ToArray(); }

		static IEnumerable<T> Live<T>() where T : Component
		{
			return scene.Where(go => go.Live).SelectMany(go => go.components.OfType<T>()).Where(c => !c.destroyed).ToList();
		}

		/// <summary>
		/// A script added during play wakes at once; one added before the first frame, or while
		/// Instantiate is still copying fields, waits.
		/// </summary>
		internal static void Added(Component component)
		{
			MonoBehaviour mb = component as MonoBehaviour;
			if (mb == null || component.gameObject.isPrefab) return;
			pendingWake.Add(mb);
			if (playing && building == 0) WakePending();
		}

		internal static void WakePending()
		{
			if (!playing || building > 0) return;
			foreach (MonoBehaviour mb in pendingWake.ToArray()) {
				if (!mb.gameObject.Live || mb.destroyed) continue;
				pendingWake.Remove(mb);
				mb.awoken = true;
				Call(mb, "Awake");
			}
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) {
				if (!mb.awoken || mb.started) continue;
				mb.started = true;
				Call(mb, "Main");
				Call(mb, "Start");
			}
		}

		internal static void Frame(float dt)
		{
			playing = true;
			WakePending();
			StartPending();
			double end = Time.frameTime + dt * Time.timeScale;
			while (Time.fixedTime + Time.fixedDeltaTime <= end + 1e-6) {
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				CallAll("FixedUpdate");
				foreach (Rigidbody body in Live<Rigidbody>()) body.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			Time.frameTime = end;
			Time.frameDelta = dt * Time.timeScale;
			CallAll("Update");
			RunInvokes();
			RunCoroutines();
			RunDestroys();
			frame++;
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) {
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.Live) Call(mb, method);
			}
		}

		/// <summary>
		/// Runs a callback the way the engine does: an exception is logged and the frame goes on.
		/// </summary>
		static void Call(MonoBehaviour mb, string method)
		{
			MethodInfo m = Receiver(mb.GetType(), method, false);
			if (m == null) return;
			try {
				object result = m.Invoke(mb, null);
				if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Host.exceptions.Add(e.InnerException);
				Debug.LogError(mb.GetType().Name + "." + method + ": " + e.InnerException);
			}
		}

		internal static MethodInfo Receiver(Type type, string method, bool withValue)
		{
			Tuple<Type, string, bool> key = Tuple.Create(type, method, withValue);
			MethodInfo found;
			if (receivers.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == method && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length == (withValue ? 1 : 0) ? 0 : 1).ToArray();
				found = candidates.FirstOrDefault(m => withValue || m.GetParameters().Length == 0);
			}
			receivers[key] = found;
			return found;
		}

		/// <summary>
		/// Calls the method on each script of the object; a receiver without a parameter takes the
		/// message without the value, numbers are converted, and an IEnumerator result runs as a
		/// coroutine.
		/// </summary>
		internal static bool Deliver(GameObject go, string method, object value)
		{
			if (go == null || !go.Live) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = Receiver(mb.GetType(), method, value != null);
				if (m == null) continue;
				received = true;
				ParameterInfo[] parameters = m.GetParameters();
				object[] args = parameters.Length == 0 ? null : new[] { Convert(value, parameters[0].ParameterType) };
				object result;
				try {
					result = m.Invoke(mb, args);
				} catch (TargetInvocationException e) {
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					throw;
				}
				if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
			}
			return received;
		}

		internal static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is IConvertible && type.IsPrimitive) return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
			return value;
		}

		internal static void Require(bool received, string method, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static void Schedule(MonoBehaviour mb, string method, float delay)
		{
			invokes.Add(Tuple.Create(mb, method, (double)Time.time + delay));
		}

		static void RunInvokes()
		{
			while (true) {
				Tuple<MonoBehaviour, string, double> due = invokes.Where(i => i.Item3 <= Time.frameTime + 1e-6).OrderBy(i => i.Item3).FirstOrDefault();
				if (due == null) return;
				invokes.Remove(due);
				if (due.Item1 && due.Item1.gameObject.Live) Call(due.Item1, due.Item2);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool done;
			try {
				done = !co.routine.MoveNext();
			} catch (Exception e) {
				done = true;
				Host.exceptions.Add(e);
				Debug.LogError(e);
			}
			if (done) {
				coroutines.Remove(co);
				return;
			}
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
			co.resumeFrame = frame + 1;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.owner || !co.owner.gameObject.Live) {
					coroutines.Remove(co);
					continue;
				}
				if (frame >= co.resumeFrame && Time.frameTime + 1e-6 >= co.resumeAt) Step(co);
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null)) pendingDestroy.Add(Tuple.Create(obj, (double)Time.time + delay));
		}

		static void RunDestroys()
		{
			foreach (Tuple<Object, double> pending in pendingDestroy.ToArray()) {
				if (pending.Item2 > Time.frameTime + 1e-6) continue;
				pendingDestroy.Remove(pending);
				Component component = pending.Item1 as Component;
				GameObject go = pending.Item1 as GameObject;
				if (go != null) {
					go.transform.parent = null;
					DestroyTree(go);
				} else if (component != null && !(component is Transform)) {
					component.gameObject.components.Remove(component);
					component.destroyed = true;
				} else if (component == null) {
					pending.Item1.destroyed = true;
				}
			}
		}

		static void DestroyTree(GameObject go)
		{
			go.destroyed = true;
			scene.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) DestroyTree(child.gameObject);
		}

		/// <summary>
		/// Copies the whole hierarchy with every component and its field values; references into
		/// the copied hierarchy point to the copy. The copy wakes once all fields are set.
		/// </summary>
		internal static Object Instantiate(Object original, Tuple<Vector3, Quaternion> pose)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			building++;
			GameObject copy = CopyTree(source, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies.ToList()) {
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, copies);
			}
			copy.name = source.name + "(Clone)";
			if (pose != null) {
				copy.transform.position = pose.Item1;
				copy.transform.rotation = pose.Item2;
			}
			building--;
			WakePending();
			return copies[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.active = source.active;
			copy.transform.CopyLocal(source.transform, parent);
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				copies[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			}
			foreach (Component c in copy.components) Added(c);
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, copies);
			return copy;
		}

		/// <summary>
		/// Values, strings and engine objects are copied like a saved scene's fields; other
		/// references keep what the copy's constructor made.
		/// </summary>
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
		{
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(source);
					if (value is Object) {
						Object mapped;
						f.SetValue(copy, copies.TryGetValue((Object)value, out mapped) ? mapped : value);
					} else if (value is Object[]) {
						Array array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++) {
							Object mapped;
							if (array.GetValue(i) is Object && copies.TryGetValue((Object)array.GetValue(i), out mapped)) array.SetValue(mapped, i);
						}
						f.SetValue(copy, array);
					} else if (value == null || value is ValueType || value is string) {
						f.SetValue(copy, value);
					}
				}
			}
			if (copy is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)source).enabled;
		}
	}
}
