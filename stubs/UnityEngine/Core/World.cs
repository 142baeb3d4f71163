// Stand-in for the Unity player loop: the scene's objects, lifecycle messages, frame phases, destroys, Instantiate and scene-content placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static float fixedTime;

		internal static int RootIndex(Transform t) { return objects.Where(g => g.InScene && g.transform.parent == null).ToList().IndexOf(t.gameObject); }

		// Awake (once) and OnEnable for a component of an object that is active in the hierarchy.
		internal static void Activate(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			if (!mb.awakened) { mb.awakened = true; Messages.Send(mb, "Awake", null); }
			if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Messages.Send(mb, "OnEnable", null); }
		}
		static void Deactivate(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null) return;
			mb.StopAllCoroutines();
			if (mb.onEnabled) { mb.onEnabled = false; Messages.Send(mb, "OnDisable", null); }
		}
		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			var mb = b as MonoBehaviour;
			if (mb == null) return;
			if (enabled) Activate(mb);
			else if (mb.onEnabled) { mb.onEnabled = false; Messages.Send(mb, "OnDisable", null); }
		}
		internal static void HierarchyActivationChanged(GameObject go, bool active)
		{
			foreach (var g in Branch(go))
				foreach (var c in g.components.ToArray())
					if (active) { if (g.activeInHierarchy) Activate(c); }
					else Deactivate(c);
		}
		// The object and its descendants whose own activeSelf is on (those whose hierarchy state follows the object's).
		static IEnumerable<GameObject> Branch(GameObject go)
		{
			yield return go;
			foreach (var ch in go.transform.children.ToArray())
				if (ch.gameObject.activeSelf) foreach (var g in Branch(ch.gameObject)) yield return g;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			// Unity refuses to destroy an asset through Destroy and logs an error; here an asset
			// object, or a component on one, is destroyed at once without the delay.
			if (obj is GameObject g && g.isAsset || obj is Component c && c.gameObject != null && c.gameObject.isAsset) { DestroyNow(obj); return; }
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.InScene && go.activeInHierarchy) HierarchyActivationChanged(go, false);
				foreach (var g in go.SelfAndDescendants(true).ToArray())
				{
					foreach (var c in g.components.ToArray())
					{
						var mb = c as MonoBehaviour;
						if (mb != null) { mb.StopAllCoroutines(); invokes.RemoveAll(i => i.owner == (object)mb); if (mb.awakened && !mb.destroyed) Messages.Send(mb, "OnDestroy", null); }
						c.destroyed = true;
					}
					g.destroyed = true;
					objects.Remove(g);
				}
				Transform p = go.transform.parentValue;
				if (p != null) { p.children.Remove(go.transform); go.transform.parentValue = null; }
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component comp)
			{
				var mb = comp as MonoBehaviour;
				if (mb != null)
				{
					Deactivate(mb);
					invokes.RemoveAll(i => i.owner == (object)mb);
					if (mb.awakened) Messages.Send(mb, "OnDestroy", null);
				}
				comp.destroyed = true;
				if (comp.gameObject != null) comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		// Components of active objects, in scene order, as a snapshot.
		internal static List<Component> ActiveComponents()
		{
			var list = new List<Component>();
			foreach (var g in objects.ToArray())
				if (g.InScene && g.activeInHierarchy) list.AddRange(g.components);
			return list;
		}
		internal static IEnumerable<MonoBehaviour> Running()
		{
			foreach (var c in ActiveComponents())
			{
				var mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) yield return mb;
			}
		}
		internal static void Broadcast(string message, object arg)
		{
			foreach (var mb in Running().ToList()) if (!mb.destroyed) Messages.Send(mb, message, arg);
		}

		internal static void RunFrame()
		{
			EngineHost.inFrame = true;
			try
			{
				Application.RunPendingLoads();
				foreach (var mb in Running().ToList())
					if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled)
					{
						mb.started = true;
						object r = Messages.Call(mb, "Start", null);
						if (r is IEnumerator e) mb.StartCoroutine(e);
					}
				float dt = Time.deltaTime;
				if (Time.fixedDeltaTime > 0)
					while (fixedTime + Time.fixedDeltaTime <= Time.time)
					{
						fixedTime += Time.fixedDeltaTime;
						Time.deltaTime = Time.fixedDeltaTime;
						foreach (var mb in Running().ToList()) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "FixedUpdate", null);
						Resume(Coroutine.Wait.Fixed);
						Time.deltaTime = dt;
					}
				foreach (var mb in Running().ToList()) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "Update", null);
				foreach (var inv in invokes.ToArray())
				{
					if (inv.due > Time.time || !invokes.Contains(inv)) continue;
					if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
					if (!inv.owner.destroyed) Messages.Send(inv.owner, inv.method, null);
				}
				Resume(Coroutine.Wait.NextFrame);
				foreach (var c in ActiveComponents())
					if (!c.destroyed && (!(c is Behaviour b) || b.enabled)) c.EngineUpdate();
				foreach (var mb in Running().ToList()) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "LateUpdate", null);
				Resume(Coroutine.Wait.EndOfFrame);
				foreach (var d in pendingDestroys.ToArray())
					if (d.Value <= Time.time) { pendingDestroys.Remove(d); if (!d.Key.destroyed) DestroyNow(d.Key); }
			}
			finally { EngineHost.inFrame = false; }
		}
		static void Resume(Coroutine.Wait phase)
		{
			coroutines.RemoveAll(c => c.done || c.stopped);
			foreach (var c in coroutines.ToArray())
			{
				if (c.done || c.stopped) continue;
				bool go;
				switch (c.wait)
				{
					case Coroutine.Wait.NextFrame: go = phase == Coroutine.Wait.NextFrame && c.yieldFrame < Time.frameCount; break;
					case Coroutine.Wait.Seconds: go = phase == Coroutine.Wait.NextFrame && c.yieldFrame < Time.frameCount && Time.time >= c.until; break;
					case Coroutine.Wait.Poll: go = phase == Coroutine.Wait.NextFrame && c.yieldFrame < Time.frameCount && c.poll(); break;
					case Coroutine.Wait.EndOfFrame: go = phase == Coroutine.Wait.EndOfFrame; break;
					case Coroutine.Wait.Fixed: go = phase == Coroutine.Wait.Fixed && c.yieldFrame < Time.frameCount; break;
					default: go = false; break;
				}
				if (go) c.Step();
			}
		}

		internal static void Clear()
		{
			foreach (var g in objects.ToArray()) if (g.transform.parent == null) { try { DestroyNow(g); } catch (Exception e) { EngineHost.Report(e); } }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear(); fixedTime = 0;
		}
	}

	// Unity's messages (Awake, Update, OnDestroy…): found by name on the component's class, private or public, inherited.
	internal static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		internal static MethodInfo Find(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (cache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) { if (m == null || mi.GetParameters().Length == 0) m = mi; }
			cache[key] = m;
			return m;
		}
		internal static object Call(object target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return null;
			var ps = m.GetParameters();
			try { return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
			catch (TargetInvocationException e) { EngineHost.Report(e.InnerException ?? e); return null; }
			catch (ArgumentException e) { EngineHost.Report(e); return null; }
		}
		internal static bool Send(object target, string name, object arg)
		{
			if (Find(target.GetType(), name) == null) return false;
			object r = Call(target, name, arg);
			// Any message but Start that returns an enumerator is run as a coroutine here, while
			// Unity rejects Awake, Update, LateUpdate and FixedUpdate written as coroutines.
			if (r is IEnumerator e && target is MonoBehaviour mb && name != "Start") mb.StartCoroutine(e);
			return true;
		}
	}

	// Stands in for what a scene or prefab would have serialized: null arrays/lists become empty, [Serializable] fields new instances, object references blank placeholders.
	internal static class Placeholders
	{
		internal const int MaxDepth = 3;
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != engine && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) yield return f;
		}
		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		// A concrete component type that a blank placeholder may be given when a script asks for it.
		internal static bool CanAdd(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && t != typeof(Transform)
				&& t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}
		// A blank child (and the missing parents of a "a/b/c" path) under a transform.
		internal static Transform Child(Transform parent, string path)
		{
			Transform t = parent;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = t.FindExisting(part);
				if (next == null)
				{
					var go = new GameObject(part, t.gameObject.isAsset);
					go.blank = true;
					go.placeholderDepth = t.gameObject.placeholderDepth;
					if (t is RectTransform) go.AddComponent(typeof(RectTransform));
					go.transform.SetParent(t, false);
					next = go.transform;
				}
				t = next;
			}
			return t;
		}

		// An engine component on a blank placeholder holds the blank assets a prefab's would (a sprite, a material, a clip, a font).
		static readonly Type[] assetTypes = { typeof(Sprite), typeof(Material), typeof(AudioClip), typeof(Font) };
		internal static void FillEngineAssets(Component c)
		{
			foreach (var p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
				if (Array.IndexOf(assetTypes, p.PropertyType) >= 0 && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetValue(c) == null)
				{
					var o = (Object)Activator.CreateInstance(p.PropertyType, true);
					o.name = c.gameObject.name;
					p.SetValue(c, o);
				}
		}

		internal static void Fill(object owner, int depth) { Fill(owner, owner as Component, depth, 0); }
		static void Fill(object target, Component owner, int depth, int nesting)
		{
			// Filling stops once nesting passes six, while Unity's serializer allows ten levels of
			// nested classes.
			if (target.GetType().Assembly == engine || nesting > 6) return;
			foreach (var f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				object v = null;
				if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (typeof(Object).IsAssignableFrom(t)) v = Blank(t, f.Name, owner, depth);
				else if (IsSerializableClass(t)) { v = Activator.CreateInstance(t, true); Fill(v, owner, depth, nesting + 1); }
				if (v != null) f.SetValue(target, v);
			}
		}
		/// <summary>
		/// Unity leaves an unassigned object reference null; here it gets a new blank object, made
		/// as a child of the owner for scene parts, unless the owner's placeholder depth has
		/// reached MaxDepth.
		/// </summary>
		static object Blank(Type t, string name, Component owner, int depth)
		{
			if (t.IsAbstract && t != typeof(Object)) return null;
			// A script's own new GameObject has no serialized references (as in Unity): only scene content and prefabs get placeholders.
			if (owner != null && owner.gameObject != null && owner.gameObject.scriptMade && !owner.gameObject.blank) return null;
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				if (depth >= MaxDepth || owner == null || owner.gameObject == null) return null;
				bool asset = owner.gameObject.isAsset;
				// A reference to one of the game's managers or controllers (by the names it gives them) stands for a scene-level
				// object that the scripts look up or set themselves: it gets the scene's live instance, else stays empty until
				// they do — never a second live copy that would run beside the real one. Other parts stand for a part of the
				// object (a prefab's button, a slider) and are live.
				if (t.Assembly != engine && (t.Name.Contains("Manager") || t.Name.Contains("Controller")))
					return asset ? null : Object.FindObjectOfType(t);
				// A GameObject reference named as a prefab stands for a prefab asset, outside the scene.
				if (t == typeof(GameObject) && name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0) asset = true;
				var go = new GameObject(name, asset);
				go.placeholderDepth = depth + 1;
				go.blank = true;
				if (typeof(RectTransform).IsAssignableFrom(t) || owner.transform is RectTransform) go.AddComponent(typeof(RectTransform));
				go.transform.SetParent(owner.transform, false);
				if (t == typeof(GameObject)) return go;
				return go.AddComponent(t);
			}
			if (t == typeof(Object) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			var o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}
	}

	// Instantiate: clones a hierarchy; serialized references into the source hierarchy are pointed into the clone.
	internal static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject) };

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyObjects(srcGo, map);
			foreach (var pair in map.ToArray()) if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.transform, st = srcGo.transform;
			if (parent == null || worldPositionStays)
			{
				rt.localPositionValue = st.position; rt.localRotationValue = st.rotation; rt.localScaleValue = st.lossyScale;
				if (parent != null) rt.SetParent(parent, true);
			}
			else rt.SetParent(parent, false);
			if (position.HasValue) rt.position = position.Value;
			if (rotation.HasValue) rt.rotation = rotation.Value;
			var made = root.SelfAndDescendants(true).ToList();
			foreach (var g in made) { g.isAsset = false; World.objects.Add(g); }
			foreach (var g in made) foreach (var c in g.components.ToArray()) { c.EngineOnAdded(); Placeholders.Fill(c, g.placeholderDepth); }
			foreach (var g in made) if (g.activeInHierarchy) foreach (var c in g.components.ToArray()) World.Activate(c);
			return original is GameObject ? (Object)root : map[original];
		}

		static GameObject CopyObjects(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true, false);
			go.tag = src.tag; go.layer = src.layer; go.activeSelfValue = src.activeSelfValue; go.placeholderDepth = src.placeholderDepth; go.blank = src.blank;
			map[src] = go;
			foreach (var c in src.components)
			{
				if (c.destroyed) continue;
				Component copy;
				if (c.GetType().Assembly == engine) copy = (Component)c.ShallowCopy();
				else { copy = (Component)Activator.CreateInstance(c.GetType(), true); if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled; }
				if (copy is MonoBehaviour mb) mb.ResetEngineState();
				if (copy is Transform t) { t.children = new List<Transform>(); t.parentValue = null; go.transformComponent = t; }
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children)
			{
				GameObject cg = CopyObjects(child.gameObject, map);
				cg.transform.parentValue = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src.GetType().Assembly == engine)
			{
				for (Type t = src.GetType(); t != null && !coreTypes.Contains(t); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly || f.FieldType.IsArray) f.SetValue(dst, Copy(f.GetValue(src), map, 0, true));
				return;
			}
			foreach (var f in Placeholders.SerializedFields(src.GetType()))
				if (Serializable(f.FieldType)) f.SetValue(dst, Copy(f.GetValue(src), map, 0, false));
		}
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return Placeholders.IsSerializableClass(t);
		}
		static object Copy(object v, Dictionary<Object, Object> map, int depth, bool shallowLists)
		{
			if (v == null) return null;
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (v is Events.UnityEventBase ev) return ev.Copy();
			if (v is Array a)
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1, shallowLists), i);
				return na;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) nl.Add(Copy(e, map, depth + 1, shallowLists));
				return nl;
			}
			if (!shallowLists && depth < 8 && Placeholders.IsSerializableClass(t))
			{
				object n = Activator.CreateInstance(t, true);
				foreach (var f in Placeholders.SerializedFields(t)) if (Serializable(f.FieldType)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1, false));
				return n;
			}
			return v;
		}
	}
}
