// Stand-in for the Unity engine's player loop. Host is the one member that is not Unity's: the small
// driver through which a host program builds scenes, steps frames and passes clicks, hovers and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		internal class Timer { public MonoBehaviour owner; public string method; public float due; }

		/// <summary>Builds the objects of a scene as it loads (the scene files' part); Awake runs after it.</summary>
		public static Action<string> BuildScene;
		/// <summary>
		/// Every Frame advances Time.time by this fixed step, 25 ms by default, however much real
		/// time passed; Unity measures real elapsed time.
		/// </summary>
		public static float frameTime = 0.025f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> invokes = new List<Timer>();
		static List<Component> components = new List<Component>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> pendingDestroy = new List<Object>();
		static List<(Object target, float due)> delayedDestroy = new List<(Object target, float due)>();
		static List<Component> deferredAwake;
		static string pendingScene;
		static long frame;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
		internal static string activeScene = "";
		internal static int inFlight;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>A new play session: every object goes, the engine starts over and the scripts' statics are set anew.</summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear();
			pendingDestroy.Clear(); delayedDestroy.Clear();
			pendingScene = null; activeScene = ""; frame = 0; Time.time = 0; keysDown.Clear(); pendingKeys.Clear();
			Screen.Reset(); QualitySettings.level = 3; SceneManager.ClearListeners();
			Assembly caller = Assembly.GetCallingAssembly();
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm == typeof(Host).Assembly || asm == caller || asm.IsDynamic || !asm.GetReferencedAssemblies().Any(a => a.Name == "UnityEngine")) continue;
				foreach (Type t in asm.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
					if (t.TypeInitializer != null) RunAgain(t.TypeInitializer);
				}
			}
		}

		/// <summary>Runs a static constructor once more, as a fresh domain would (reflection's Invoke skips it).</summary>
		static void RunAgain(ConstructorInfo typeInitializer)
		{
			DynamicMethod rerun = new DynamicMethod("rerun", null, null, typeInitializer.DeclaringType.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, typeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}

		/// <summary>A prefab asset: lives outside the scenes, never wakes, is only copied by Instantiate.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.asset = true;
			objects.Remove(g);
			return g;
		}

		/// <summary>A child put under a prefab is part of that asset, not a scene object.</summary>
		internal static void Unlist(GameObject g) { g.asset = true; objects.Remove(g); components.RemoveAll(c => c.gameObject == g); }

		/// <summary>The live scene objects, hidden ones too, as the editor's hierarchy lists them.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToArray(); } }

		/// <summary>A live scene object by name, a shown one first.</summary>
		public static GameObject Find(string name)
		{
			return Objects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += frameTime) Frame();
		}

		/// <summary>Frames until the condition holds; in real time, as Unity's frames pass, where it waits for another thread.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds, bool realTime = false)
		{
			for (float t = 0; t < maxSeconds && !condition(); t += frameTime)
			{
				Frame();
				Thread.Sleep(realTime ? (int)(frameTime * 1000) : 1);
			}
			return condition();
		}

		public static void Click(GameObject target)
		{
			// Messages go to every component of the target without any collider or raycast; Unity
			// sends OnMouse messages only to objects with a collider under the pointer.
			if (!Reachable(target)) return;
			Send(target, "OnMouseDown");
			Send(target, "OnMouseUp");
			Send(target, "OnMouseUpAsButton");
			Button button = target.GetComponent<Button>();
			// onClick is invoked directly, with no EventSystem or raycaster, which Unity's Button
			// needs before it receives a click.
			if (button != null && button.interactable && button.enabled) button.onClick.Invoke();
			Frame();
		}

		public static void Hover(GameObject target) { if (Reachable(target)) { Send(target, "OnMouseEnter"); Frame(); } }
		public static void Leave(GameObject target) { if (Reachable(target)) { Send(target, "OnMouseExit"); Frame(); } }
		public static void Press(KeyCode key) { pendingKeys.Add(key); Frame(); }

		static bool Reachable(GameObject target)
		{
			if (target != null && target.activeInHierarchy) return true;
			Console.WriteLine("[host] " + (target == null ? "nothing" : target.name) + " cannot be reached now");
			return false;
		}

		static void Send(GameObject target, string message)
		{
			foreach (Component c in target.components.ToArray()) Call(c, message);
		}

		public static void Frame()
		{
			if (inFlight > 0) Thread.Sleep((int)(frameTime * 1000));
			frame++;
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			keysDown = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
			foreach (Component c in components.ToArray())
				if (c.awoken && !c.started && Enabled(c)) { c.started = true; Call(c, "Start"); }
			foreach (Component c in components.ToArray())
				if (c.started && Enabled(c)) Call(c, "Update");
			foreach (Timer t in invokes.ToArray())
			{
				if (t.due > Time.time) continue;
				invokes.Remove(t);
				if (!t.owner.destroyed) Call(t.owner, t.method);
			}
			StepCoroutines(false);
			StepCoroutines(true);
			pendingDestroy.AddRange(delayedDestroy.Where(d => d.due <= Time.time).Select(d => d.target));
			delayedDestroy.RemoveAll(d => d.due <= Time.time);
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			keysDown.Clear();
			if (pendingScene != null) LoadScene();
		}

		static bool Enabled(Component c)
		{
			return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		static void LoadScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.kept) DestroyNow(g);
			activeScene = name;
			Console.WriteLine("[scene] " + name);
			deferredAwake = new List<Component>();
			try { if (BuildScene != null) BuildScene(name); }
			finally
			{
				List<Component> woken = deferredAwake;
				deferredAwake = null;
				foreach (Component c in woken) Wake(c);
			}
			SceneManager.RaiseLoaded(name);
		}

		internal static void Register(GameObject g) { objects.Add(g); }

		internal static void Added(Component c)
		{
			if (c.gameObject.asset) return;
			components.Add(c);
			if (deferredAwake != null) deferredAwake.Add(c); else Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.awoken || c.destroyed || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			Call(c, "Awake");
		}

		internal static void Activated(GameObject g)
		{
			if (g.asset || deferredAwake != null || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray()) Wake(c);
			foreach (Transform child in g.transform) Activated(child.gameObject);
		}

		internal static IEnumerable<Component> LiveComponents() { return components.Where(c => !c.destroyed).ToArray(); }

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (t > 0) delayedDestroy.Add((obj, Time.time + t));
			else pendingDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyNow(c);
				g.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (obj is Component c)
			{
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
			}
		}

		internal static object Call(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null) return null;
			try
			{
				object result = m.Invoke(c, null);
				// Any message that returns an IEnumerator is run as a coroutine, Awake and Update
				// included; Unity runs Start this way but not Awake or Update.
				if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Exception in " + c.GetType().Name + "." + message + ": " + e.InnerException);
				return null;
			}
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().All(p => p.IsOptional));
			return methods[(type, name)] = found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines) if (co.owner == owner) co.stopped = true;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.stopped || co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if ((co.waitFor is WaitForEndOfFrame) != endOfFrame || co.resumeFrame > frame || co.resumeTime > Time.time) continue;
				if (co.waitFor is Coroutine inner && !inner.done) continue;
				if (co.waitFor is CustomYieldInstruction custom && custom.keepWaiting) continue;
				Advance(co);
			}
		}

		static void Advance(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Console.WriteLine("Exception in coroutine of " + co.owner.GetType().Name + ": " + e); more = false; co.stack.Clear(); break; }
				if (co.stopped) break;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.waitFor = y;
				co.resumeFrame = y is WaitForEndOfFrame ? frame : frame + 1;
				co.resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> fresh = new List<Component>();
			GameObject copy = CloneTree(source, null, map, fresh);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Component c in fresh) Remap(c, map);
			List<Component> deferred = deferredAwake;
			foreach (Component c in fresh) { components.Add(c); if (deferred != null) deferred.Add(c); }
			if (deferred == null) foreach (Component c in fresh) Wake(c);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> fresh)
		{
			GameObject g = new GameObject(source.name);
			g.active = source.active;
			map[source] = g;
			Transform t = g.transform;
			map[source.transform] = t;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null) t.SetParent(parent, false);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)c.CloneShallow();
				copy.go = g; copy.awoken = false; copy.started = false; copy.destroyed = false;
				g.components.Add(copy);
				map[c] = copy;
				fresh.Add(copy);
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, t, map, fresh);
			return g;
		}

		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v == null) continue;
					if (v is Delegate) f.SetValue(c, null);
					else if (v is Object && map.ContainsKey(v)) f.SetValue(c, map[v]);
					else if (v is Array a && !(v is string))
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++) { object e = copy.GetValue(i); if (e != null && map.ContainsKey(e)) copy.SetValue(map[e], i); }
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType)
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) copy.Add(e != null && map.ContainsKey(e) ? map[e] : e);
						f.SetValue(c, copy);
					}
				}
		}
	}
}
