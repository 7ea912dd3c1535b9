// Stand-in for the Unity engine (UnityEngine): the members the game's scripts call, run by the host in example/.
// This file: the engine itself and its host hooks: scene loading, the frame loop, messages found by
// reflection, coroutines, Instantiate, Destroy, and filling unset serialized fields as Unity's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Time.deltaTime of every frame.</summary>
        public static float frameTime = 0.1f;
        /// <summary>Application.LoadLevelAsync hands the scene name here.</summary>
        public static Action<string> onLoadLevel;
        /// <summary>Exceptions thrown by messages and coroutines: logged and skipped, as Unity does.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        internal static double time;
        internal static int frame;
        internal static bool building;
        internal static readonly List<GameObject> objects = new List<GameObject>();      // creation order
        static readonly List<Behaviour> runners = new List<Behaviour>();                  // awoken, with Start/Update/LateUpdate
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly Assembly stubs = typeof(Engine).Assembly;

        // ---- host hooks ----

        /// <summary>Objects made from now until EndScene are the new scene's, and dormant.</summary>
        public static void BeginScene() => building = true;

        /// <summary>Unity's scene load: fill unset serialized fields, then Awake+OnEnable object by object, then every Start.</summary>
        public static void EndScene()
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed && (go.dormant || go.asset)) Fill(go);
            building = false;
            var loaded = objects.Where(go => go.dormant && !go.destroyed).ToArray();
            foreach (var go in loaded) go.dormant = false;
            foreach (var go in loaded) Sync(go, false);
            StartPending();
        }

        /// <summary>Destroys every scene object (not assets) at once, with OnDisable and OnDestroy.</summary>
        public static void UnloadScene()
        {
            foreach (var go in objects.ToArray())
                if (!go.asset && !go.destroyed && go.transform.parentTransform is null) DestroyGameObject(go);
            Compact();
        }

        /// <summary>
        /// go and its children become a prefab: never run, but can be Instantiated. Build prefabs between BeginScene
        /// and EndScene: an object made outside a scene build is live at once, and its scripts wake as they are added.
        /// </summary>
        public static void MakeAsset(GameObject go)
        {
            var tree = Subtree(go).ToList();
            foreach (var g in tree) { g.asset = true; g.dormant = false; }
            Sync(go, true);
            foreach (var g in tree) Fill(g);
        }

        /// <summary>One frame: advance time, Start for new behaviours, Update, coroutines, LateUpdate, end-of-frame destroys.</summary>
        public static void Frame()
        {
            frame++;
            time += frameTime;
            StartPending();
            int n = runners.Count;
            for (int i = 0; i < n && i < runners.Count; i++)
            {
                var b = runners[i];
                if (b.onEnabled && b.started && !b.destroyed) Call(b, b.Messages.Update);
            }
            int r = routines.Count;
            for (int i = 0; i < r && i < routines.Count; i++) if (routines[i].Ready) routines[i].Step();
            routines.RemoveAll(c => c.done);
            for (int i = 0; i < n && i < runners.Count; i++)
            {
                var b = runners[i];
                if (b.onEnabled && b.started && !b.destroyed) Call(b, b.Messages.LateUpdate);
            }
            ProcessDestroys();
        }

        /// <summary>OnApplicationPause(paused) to every live behaviour that has woken.</summary>
        public static void Pause(bool paused)
        {
            var args = new object[] { paused };
            foreach (var b in LiveBehaviours()) Call(b, b.Messages.OnApplicationPause, args);
        }

        /// <summary>OnApplicationQuit to every live behaviour that has woken, then PlayerPrefs.Save().</summary>
        public static void Quit()
        {
            foreach (var b in LiveBehaviours()) Call(b, b.Messages.OnApplicationQuit);
            PlayerPrefs.Save();
        }

        /// <summary>Forgets every object, time, coroutines and the stand-ins' records; keeps PlayerPrefs and the settings.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); runners.Clear(); routines.Clear(); doomed.Clear(); exceptions.Clear();
            time = 0; frame = 0; building = false;
            Prime31.FlurryAnalytics.loggedEvents.Clear();
            Social.lastReportedScore = 0;
            AudioListener.pause = false; AudioListener.volume = 1f;
        }

        /// <summary>Every scene GameObject not destroyed (assets excluded), in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(go => !go.asset && !go.destroyed).ToList();

        /// <summary>First scene component of type T (active or not) on an object not destroyed.</summary>
        public static T Find<T>() where T : Component
        {
            foreach (var go in objects)
            {
                if (go.asset || go.destroyed) continue;
                foreach (var c in go.components) if (c is T t && !c.destroyed) return t;
            }
            return null;
        }

        // ---- messages ----

        internal sealed class Messages
        {
            public readonly MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit;
            public readonly bool runs;
            public Messages(Type t)
            {
                var none = Type.EmptyTypes;
                Awake = FindMethod(t, "Awake", none); OnEnable = FindMethod(t, "OnEnable", none);
                Start = FindMethod(t, "Start", none); Update = FindMethod(t, "Update", none);
                LateUpdate = FindMethod(t, "LateUpdate", none); OnDisable = FindMethod(t, "OnDisable", none);
                OnDestroy = FindMethod(t, "OnDestroy", none); OnApplicationQuit = FindMethod(t, "OnApplicationQuit", none);
                OnApplicationPause = FindMethod(t, "OnApplicationPause", new[] { typeof(bool) });
                runs = Start != null || Update != null || LateUpdate != null;
            }
        }

        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
        internal static Messages MessagesOf(Type t)
        {
            if (!messageCache.TryGetValue(t, out var m)) messageCache[t] = m = new Messages(t);
            return m;
        }

        /// <summary>The most derived method of that name and signature, of any access level.</summary>
        internal static MethodInfo FindMethod(Type t, string name, Type[] parameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, flags, null, parameters, null);
                if (m != null) return m;
            }
            return null;
        }

        static void Call(Behaviour b, MethodInfo m, object[] args = null)
        {
            if (m is null) return;
            try
            {
                if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e && b is MonoBehaviour mb)
                    mb.StartCoroutine(e);
            }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>A scene object that is loaded, active and not destroyed runs.</summary>
        internal static bool Running(GameObject go) => !go.asset && !go.dormant && !go.destroyed && go.activeInHierarchy;

        /// <summary>Brings go's behaviours in line with its state: Awake on first activation, OnEnable/OnDisable on change.</summary>
        internal static void Sync(GameObject go, bool recurse)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is not Behaviour b || b.destroyed) continue;
                bool running = Running(go);
                if (running && !b.awoken)
                {
                    b.awoken = true;
                    if (b.Messages.runs) runners.Add(b);
                    Call(b, b.Messages.Awake);
                    running = Running(go);
                }
                bool want = running && b.enabledFlag && !b.destroyed;
                if (want != b.onEnabled)
                {
                    b.onEnabled = want;
                    Call(b, want ? b.Messages.OnEnable : b.Messages.OnDisable);
                }
                if (!running && b is MonoBehaviour mb && mb.routines.Count > 0) mb.StopAllCoroutines();
            }
            if (recurse) foreach (var child in go.transform.children.ToArray()) Sync(child.gameObject, true);
        }

        static void StartPending()
        {
            for (int i = 0; i < runners.Count; i++)
            {
                var b = runners[i];
                if (b.onEnabled && !b.started && !b.destroyed) { b.started = true; Call(b, b.Messages.Start); }
            }
        }

        static List<Behaviour> LiveBehaviours() => objects.Where(Running).ToList()
            .SelectMany(go => go.components.OfType<Behaviour>()).Where(b => b.awoken && !b.destroyed).ToList();

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine is null) return null;
            if (owner.destroyed || !Running(owner.gameObject))
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            owner.routines.Add(c);
            routines.Add(c);
            c.Step();   // runs to its first yield at once, as in Unity
            return c;
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            doomed.Add((obj, time + delay));
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = doomed.Where(d => d.due <= time + 1e-5).Select(d => d.obj).ToList();
                if (due.Count == 0) break;
                doomed.RemoveAll(d => d.due <= time + 1e-5);
                foreach (var obj in due) DestroyNow(obj);
            }
            Compact();
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform: Debug.LogError("Can't destroy a Transform; destroy its GameObject instead."); break;
                case Component c: Kill(c); c.gameObject.components.Remove(c); break;
                default: obj.destroyed = true; break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray()) Kill(c);
            go.destroyed = true;
            foreach (var child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.onEnabled) { b.onEnabled = false; Call(b, b.Messages.OnDisable); }
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                if (b.awoken) Call(b, b.Messages.OnDestroy);
            }
            c.destroyed = true;
        }

        static void Compact()
        {
            objects.RemoveAll(go => go.destroyed);
            runners.RemoveAll(b => b.destroyed);
            routines.RemoveAll(c => c.done);
        }

        // ---- Instantiate ----

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);   // constructor: field initialisers run
            c.gameObject = go;
            go.components.Add(c);
            return c;
        }

        /// <summary>
        /// Copies original's GameObject with its children and components: serialized fields are copied
        /// (arrays, lists and [Serializable] instances element by element), references into the copied
        /// hierarchy point at the copies, other fields start fresh. The copy runs, even if the original is an asset.
        /// </summary>
        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject
                         ?? throw new NotSupportedException("Only GameObjects and components can be instantiated.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var root = CopyTree(source, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = place ? position : source.transform.position;
            root.transform.localRotation = place ? rotation : source.transform.rotation;
            foreach (var go in Subtree(root)) go.dormant = building;
            Sync(root, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name) { dormant = true, activeFlag = source.activeFlag };
            Transform from = source.transform, to = go.transform;
            map[source] = go;
            map[from] = to;
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = Attach(go, c.GetType());
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in from.children)
            {
                var childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = to;
                to.children.Add(childCopy.transform);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string or ValueType: return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
                default:   // a [Serializable] class instance
                    var type = value.GetType();
                    var data = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                        ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                    foreach (var f in SerializedFields(type)) f.SetValue(data, CopyValue(f.GetValue(value), map));
                    return data;
            }
        }

        // ---- serialized fields ----

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Public or [SerializeField] instance fields of a serializable type, base classes included.</summary>
        static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(object) && !IsCore(t) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list;
        }

        static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t) =>
            t == typeof(string) || (t.IsValueType && !t.IsGenericType) || typeof(Object).IsAssignableFrom(t) || IsDataClass(t);

        static bool IsDataClass(Type t) => t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                                           && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);

        // ---- filling unset fields ----

        /// <summary>
        /// As Unity's serializer would on load, for the project's scripts on go: null arrays and lists become empty,
        /// null strings "", and a null engine component or GameObject gets a blank child object named after the
        /// field; a null engine asset (Sprite, AudioClip, Material...) a blank one. Project types stay null.
        /// </summary>
        static void Fill(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.GetType().Assembly == stubs) continue;
                foreach (var f in SerializedFields(c.GetType()))
                {
                    var value = f.GetValue(c);
                    if (value is null) { value = Blank(f.FieldType, f.Name, go); if (value != null) f.SetValue(c, value); }
                    else FillData(value, 0);
                }
            }
        }

        static object Blank(Type t, string name, GameObject owner)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType) return Activator.CreateInstance(t);   // List<>
            if (t.Assembly != stubs || t.IsAbstract || IsCore(t) || !typeof(Object).IsAssignableFrom(t)) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = new GameObject(name) { asset = owner.asset, dormant = owner.dormant };
                go.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return go;
                return typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AddComponent(t);
            }
            var blank = (Object)Activator.CreateInstance(t, true);
            blank.name = name;
            return blank;
        }

        /// <summary>Inside existing game data ([Serializable] instances, arrays, lists): null arrays, lists and strings only.</summary>
        static void FillData(object value, int depth)
        {
            if (depth > 7 || value is Object || value is string) return;
            if (value is IList list) { foreach (var item in list) if (item != null) FillData(item, depth + 1); return; }
            if (!IsDataClass(value.GetType())) return;
            foreach (var f in SerializedFields(value.GetType()))
            {
                var v = f.GetValue(value);
                if (v is null && (f.FieldType == typeof(string) || f.FieldType.IsArray || f.FieldType.IsGenericType))
                    f.SetValue(value, Blank(f.FieldType, f.Name, null));
                else if (v != null) FillData(v, depth + 1);
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }
    }
}
