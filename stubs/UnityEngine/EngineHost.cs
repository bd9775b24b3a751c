// Stand-in for the engine player's runtime: the scene's objects, the MonoBehaviour lifecycle (Awake
// and OnEnable when added to an active object, Start before the first Update, Update, FixedUpdate,
// LateUpdate, OnDisable, OnDestroy), the frame loop with a fixed time step, Invoke, coroutines,
// SendMessage, Destroy at the end of the frame, scene loads, Instantiate as a deep copy, and the blank
// placeholders that stand in for Inspector references and prefabs. An exception thrown from a game
// callback is logged (Debug.LogException) and the frame goes on. It holds no game logic or data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static bool building;
        static int placeholderDepth;

        // Builds the root objects of a named scene; false when the table has no such scene.
        public static Func<string, bool> sceneBuilder;
        public static readonly List<string> loadedScenes = new List<string>();
        // What a prefab's Inspector holds for a script that a placeholder gains: set by the start.
        public static readonly Dictionary<Type, Action<Component>> prefabSetup = new Dictionary<Type, Action<Component>>();
        // Inspector references to objects of the scene being built: a field links to the object
        // named as the field, or as this table names it for the field.
        public static readonly Dictionary<string, string> sceneLinks = new Dictionary<string, string>();
        static List<GameObject> built = new List<GameObject>();
        public static int frameCount;

        public static Assembly engineAssembly { get { return typeof(EngineHost).Assembly; } }
        internal static bool IsGameType(Type t) { return t.Assembly != engineAssembly; }
        internal static bool IsPhysics(Type t) { return typeof(Collider).IsAssignableFrom(t) || typeof(Rigidbody).IsAssignableFrom(t) || typeof(Joint).IsAssignableFrom(t); }

        // Clears every object, timer and record, as a fresh start of the player.
        public static void Reset()
        {
            objects.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear();
            pendingScene = null; pendingOperation = null; building = false;
            loadedScenes.Clear(); frameCount = 0; Time.time = 0f; Time.timeScale = 1f;
            Debug.lines.Clear(); Debug.exceptions.Clear();
            Application.quitRequested = false; Application.openedURLs.Clear();
            Input.Reset(); Physics.Reset(); Random.InitState(0);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void MoveIntoScene(GameObject placeholder)
        {
            Transform top = placeholder.transform;
            while (top.parent != null && top.parent.gameObject.isAsset) top = top.parent;
            var moved = new List<(GameObject, bool)>();
            Collect(top.gameObject, moved);
            foreach (var (go, _) in moved) { go.isAsset = false; Register(go); }
            ActiveChanged(top.gameObject, moved.Select(m => (m.Item1, false)).ToList());
        }
        internal static List<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        internal static List<Component> FindComponents(Type type)
        {
            return SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToList();
        }

        // ---- scenes ----

        // Loads a scene now: the objects not kept on load go, the table builds the new ones, they wake.
        public static void StartScene(string name)
        {
            foreach (var go in SceneObjects())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            loadedScenes.Add(name);
            Debug.Log("Loading scene: " + name);
            int first = objects.Count;
            sceneLinks.Clear();
            building = true;
            bool known;
            try { known = sceneBuilder != null && sceneBuilder(name); }
            finally { building = false; }
            if (!known) Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the scene table");
            built = objects.Skip(first).Where(g => !g.destroyed).ToList();
            foreach (var go in built)
                foreach (var c in go.components.ToList()) FillPlaceholders(c);
            var waking = built;
            built = new List<GameObject>();
            foreach (var go in waking)
                if (go.activeInHierarchy) Wake(go);
        }

        static Object SceneLink(Type type, string field)
        {
            string name = sceneLinks.TryGetValue(field, out var n) ? n : field;
            GameObject go = built.FirstOrDefault(g => g.name == name) ?? built.FirstOrDefault(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase));
            if (go == null) return null;
            if (type == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        internal static void LoadScene(string name, AsyncOperation operation)
        {
            pendingScene = name;
            pendingOperation = operation;
        }

        // ---- frame loop ----

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }
        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / Time.FrameStep)); }

        public static void RunFrame()
        {
            frameCount++;
            foreach (var b in Live().Where(b => !b.started).ToList())
            {
                if (b.started || !IsLive(b)) continue;
                b.started = true;
                var r = Call(b, "Start", null);
                if (r is IEnumerator e) StartCoroutine(b, e, "Start");
            }
            // Each started, live behaviour gets FixedUpdate exactly once per frame, and physics
            // steps once by the frame step times the time scale. Unity instead runs FixedUpdate
            // and its physics step zero or more times per frame to keep pace with its fixed time
            // step.
            foreach (var b in Live().Where(b => b.started).ToList()) if (IsLive(b)) Call(b, "FixedUpdate", null);
            Physics.Step(Time.FrameStep * Time.timeScale);
            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner) Call(inv.owner, inv.method, null, true);
            }
            foreach (var b in Live().Where(b => b.started).ToList()) if (IsLive(b)) Call(b, "Update", null);
            foreach (var c in coroutines.ToList()) if (Ready(c)) Step(c);
            foreach (var b in Live().Where(b => b.started).ToList()) if (IsLive(b)) Call(b, "LateUpdate", null);
            foreach (var c in coroutines.ToList()) if (c.waitingFor is WaitForEndOfFrame) Step(c);
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                var op = pendingOperation;
                pendingScene = null;
                pendingOperation = null;
                StartScene(scene);
                if (op != null) op.finished = true;
            }
            Input.EndFrame();
            Time.time += Time.deltaTime;
        }

        static bool IsLive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Live()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList())
                .OfType<MonoBehaviour>().Where(b => !b.destroyed && b.enabled && b.awoken).ToList();
        }

        // ---- lifecycle ----

        internal static List<(GameObject go, bool active)> ActiveState(GameObject root)
        {
            var list = new List<(GameObject, bool)>();
            Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<(GameObject, bool)> list)
        {
            list.Add((go, go.activeInHierarchy));
            foreach (Transform child in go.transform) Collect(child.gameObject, list);
        }

        internal static void ActiveChanged(GameObject root, List<(GameObject go, bool active)> before)
        {
            if (building) return;
            foreach (var (go, was) in before)
            {
                bool now = go.activeInHierarchy;
                if (now && !was) Wake(go);
                if (!now && was)
                {
                    foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (b.enabled && b.awoken) Call(b, "OnDisable", null);
                        StopCoroutines(b, c => true);
                    }
                }
            }
        }

        static void Wake(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) WakeOne(b);
        }

        static void WakeOne(MonoBehaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!building && c is MonoBehaviour b && c.gameObject.activeInHierarchy) WakeOne(b);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour b && b.awoken && b.gameObject.activeInHierarchy)
            {
                if (b.enabled) Call(b, "OnEnable", null);
                else Call(b, "OnDisable", null);
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        // Calls a message on a behaviour if it has one; an exception is logged and the frame goes on.
        static object Call(MonoBehaviour b, string message, object arg, bool required = false)
        {
            var m = FindMethod(b.GetType(), message);
            if (m == null)
            {
                if (required) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + message + " couldn't be called.");
                return null;
            }
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void CallMessage(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed && b.enabled) Call(b, message, arg);
        }

        internal static void SendMessage(GameObject go, string message, object value, bool hasValue)
        {
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed || FindMethod(b.GetType(), message) == null) continue;
                received = true;
                Call(b, message, value);
            }
            if (!received) Debug.LogError("SendMessage " + message + " has no receiver!");
        }

        internal static void Invoke(MonoBehaviour b, string method, float time) { invokes.Add((b, method, Time.time + time)); }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string method)
        {
            if (!b.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b, methodName = method };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)b && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.done) return false;
            switch (c.waitingFor)
            {
                case float due: return Time.time >= due;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                case WaitForEndOfFrame _: return false;
                case int frame: return frameCount > frame;
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed) { Finish(c); return; }
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) c.waitingFor = Time.time + w.seconds;
                else if (y is AsyncOperation || y is Coroutine || y is WaitForEndOfFrame) c.waitingFor = y;
                else c.waitingFor = frameCount;
                return;
            }
            Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            destroys.Add((obj, Time.time + t));
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.keepOnLoad = true;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToList()) DestroyComponent(c, active);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour b)
            {
                if (active && b.enabled && b.awoken) Call(b, "OnDisable", null);
                if (b.awoken) Call(b, "OnDestroy", null);
                StopCoroutines(b, x => true);
                invokes.RemoveAll(i => i.owner == (object)b);
            }
            c.destroyed = true;
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original)
        {
            if (original is GameObject go) return CloneTree(go);
            if (original is Component comp)
            {
                var root = CloneTree(comp.gameObject);
                int index = comp.gameObject.components.IndexOf(comp);
                return root.components[index];
            }
            // Any other object, such as a Mesh, is copied field by field with MemberwiseClone, so
            // its arrays and other reference fields stay shared with the original; Unity's copy of
            // such an asset holds its own data.
            var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clones = new List<GameObject>();
            GameObject root = CloneObject(original, map, clones);
            root.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            var before = new List<(GameObject, bool)>();
            foreach (var g in clones) { g.isAsset = false; Register(g); before.Add((g, false)); }
            ActiveChanged(root, before);
            return root;
        }

        static GameObject CloneObject(GameObject original, Dictionary<object, object> map, List<GameObject> clones)
        {
            var copy = new GameObject(original.name, true)
            {
                tag = original.tag, layer = original.layer, selfActive = original.selfActive, placeholder = original.placeholder
            };
            map[original] = copy;
            clones.Add(copy);
            Transform ft = original.transform, tt = copy.transform;
            tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale;
            CopyFields(ft, tt, map, typeof(Transform));
            map[ft] = tt;
            foreach (var c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.Attach(copy);
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform)
            {
                var cg = CloneObject(child.gameObject, map, clones);
                cg.transform.SetParentQuiet(tt);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map, Type stopAt = null)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != stopAt && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.Name == "awoken" || f.Name == "started") continue;
                    bool game = IsGameType(t);
                    if (game && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Copyable(f.FieldType, game)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool Copyable(Type type, bool game)
        {
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (!game) return true;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return Copyable(type.GetElementType(), game);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(type.GetGenericArguments()[0], game);
            return type.IsSerializable;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                // A UnityEvent comes out as a new, empty instance, while Unity's Instantiate keeps
                // the listeners set in the Inspector.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Delegate _: return null;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
                // A [Serializable] class instance falls through here unchanged, so the original
                // and the clone share one object; Unity's Instantiate gives the clone its own copy
                // of a serialized class field.
                default:
                    return value;
            }
        }

        // ---- placeholders ----

        // An Inspector reference still unset when a scene object wakes is a blank placeholder named
        // after the field: a GameObject placeholder stands in for a prefab.
        // A script a placeholder gains is set up as its prefab's Inspector holds it: the arrays the
        // setup sizes get placeholders in their slots; the slots of an initializer's array stay empty.
        internal static void SetUpPrefabPart(Component c)
        {
            var arrays = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType.IsArray).ToList();
            var before = arrays.Select(f => f.GetValue(c)).ToList();
            if (prefabSetup.TryGetValue(c.GetType(), out var setup)) setup(c);
            var sized = new HashSet<FieldInfo>(arrays.Where((f, i) => !ReferenceEquals(before[i], f.GetValue(c))));
            FillPlaceholders(c, sized.Contains);
        }

        internal static void FillPlaceholders(Component c, Func<FieldInfo, bool> fillSlots = null)
        {
            if (!IsGameType(c.GetType()) || placeholderDepth > 2) return;
            placeholderDepth++;
            try
            {
                for (Type t = c.GetType(); t != null && IsGameType(t); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        Type ft = f.FieldType;
                        // What the Inspector serializes is never null: an empty text, array or list.
                        if (f.GetValue(c) == null && Copyable(ft, true) && !typeof(Object).IsAssignableFrom(ft))
                        {
                            if (ft == typeof(string)) f.SetValue(c, "");
                            else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                            else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                        }
                        // The slots of a serialized text array are empty texts.
                        if (f.GetValue(c) is string[] texts) for (int i = 0; i < texts.Length; i++) texts[i] ??= "";
                        if (typeof(Object).IsAssignableFrom(ft))
                        {
                            // Unity leaves an unassigned reference null, the Inspector's None.
                            // Here the field gets the scene object that its name links to or,
                            // failing that, a blank placeholder. The exception is a prefab part
                            // whose field the game's own code stores into: that field stays null.
                            if (f.GetValue(c) == null) f.SetValue(c, SceneLink(ft, f.Name) ?? (fillSlots != null && SetByCode(f) ? null : Placeholder(ft, f.Name)));
                        }
                        else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()) && f.GetValue(c) is Array a && (fillSlots == null || fillSlots(f)))
                        {
                            for (int i = 0; i < a.Length; i++)
                                if (a.GetValue(i) == null) a.SetValue(Placeholder(ft.GetElementType(), f.Name), i);
                        }
                    }
            }
            finally { placeholderDepth--; }
        }

        // On a prefab, a reference that the game's code sets itself somewhere is its state, not the
        // Inspector's, and stays empty.
        static HashSet<FieldInfo> setByCode;
        static readonly Dictionary<short, OpCode> opcodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

        static bool SetByCode(FieldInfo field)
        {
            if (setByCode == null)
            {
                setByCode = new HashSet<FieldInfo>();
                foreach (var t in field.DeclaringType.Assembly.GetTypes())
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Cast<MethodBase>()
                        .Concat(t.GetConstructors(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                        ScanStores(m);
            }
            return setByCode.Contains(field);
        }

        static void ScanStores(MethodBase method)
        {
            byte[] il = method.GetMethodBody()?.GetILAsByteArray();
            if (il == null) return;
            for (int i = 0; i < il.Length;)
            {
                short value = il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i];
                i += il[i] == 0xFE ? 2 : 1;
                if (!opcodes.TryGetValue(value, out var op)) return;
                if (op == OpCodes.Stfld)
                {
                    try { setByCode.Add(method.Module.ResolveField(BitConverter.ToInt32(il, i), method.DeclaringType?.GetGenericArguments(), null)); }
                    catch (ArgumentException) { }
                }
                switch (op.OperandType)
                {
                    case OperandType.InlineNone: break;
                    case OperandType.ShortInlineBrTarget: case OperandType.ShortInlineI: case OperandType.ShortInlineVar: i += 1; break;
                    case OperandType.InlineVar: i += 2; break;
                    case OperandType.InlineI8: case OperandType.InlineR: i += 8; break;
                    case OperandType.InlineSwitch: i += 4 + 4 * BitConverter.ToInt32(il, i); break;
                    default: i += 4; break;
                }
            }
        }

        public static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true) { placeholder = true };
                if (type == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
                return type.IsAbstract ? null : go.AddComponent(type);
            }
            if (type.IsAbstract) return null;
            var ctor = type.GetConstructors().OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            if (ctor == null) return null;
            var args = ctor.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)4 : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            var obj = (Object)ctor.Invoke(args);
            obj.name = name;
            // A blank model is one point at its origin: no shape, but a vertex that code picking
            // a point on a hull can take.
            if (obj is Mesh mesh) mesh.vertices = new Vector3[1];
            return obj;
        }
    }
}
