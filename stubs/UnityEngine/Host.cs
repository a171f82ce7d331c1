// The host's part of the Unity stand-in (not Unity API): the scene's roots, waking the built
// scene, the player loop that runs one frame, messages found by name, and a text dump of the
// screen in place of a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        private static int lastId;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, int> executionOrders = new Dictionary<Type, int>();

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> Invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<AsyncOperation> PendingOperations = new List<AsyncOperation>();

        internal static bool IsWoken { get; private set; }
        internal static int FrameCount { get; private set; }
        internal static bool IsConstructing { get; set; }

        /// <summary>
        /// Set by Application.Quit: the frame loop should end.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        internal static int NextId()
        {
            return ++lastId;
        }

        /// <summary>
        /// Ends the scene that runs (OnDisable, OnDestroy) and starts afresh: time at zero, the
        /// Assets folder and the PlayerPrefs file as given.
        /// </summary>
        public static void Reset(string assetsFolder, string playerPrefsFile)
        {
            foreach (var root in Roots.ToList())
            {
                root.SetActive(false);
            }

            foreach (var behaviour in SceneComponents().OfType<Behaviour>().Where(b => b.awoken))
            {
                Call(behaviour, "OnDestroy");
            }

            Roots.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            PendingOperations.Clear();
            IsWoken = false;
            QuitRequested = false;
            FrameCount = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Cursor.visible = true;
            Application.dataPath = Path.GetFullPath(assetsFolder);
            PlayerPrefs.Open(playerPrefsFile);
            AssetBundle.UnloadAll();
            Localization.Settings.LocalizationSettings.Reset();
        }

        /// <summary>
        /// Keeps the object out of the scene, as a prefab: it does not run and is not found.
        /// </summary>
        public static void MakePrefab(GameObject gameObject)
        {
            Roots.Remove(gameObject);
            gameObject.isPrefab = true;
        }

        /// <summary>
        /// Wakes the built scene: Awake and OnEnable of every active component, ordered by
        /// DefaultExecutionOrder.
        /// </summary>
        public static void Wake()
        {
            IsWoken = true;
            foreach (var behaviour in LiveBehaviours(all: true))
            {
                Wake(behaviour);
            }
        }

        /// <summary>
        /// Advances the time by deltaTime and runs one frame: finished operations, Start, Update,
        /// coroutines, Invoke, LateUpdate, then the end of the frame.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            FrameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            foreach (var operation in PendingOperations.ToList())
            {
                PendingOperations.Remove(operation);
                operation.Complete();
            }

            List<Behaviour> toStart;
            while ((toStart = LiveBehaviours().Where(b => !b.started).ToList()).Any())
            {
                foreach (var behaviour in toStart.Where(b => b.IsLive && !b.started))
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start") is IEnumerator routine)
                    {
                        ((MonoBehaviour)behaviour).StartCoroutine(routine);
                    }
                }
            }

            RunEach("Update");
            StepCoroutines(endOfFrame: false);
            foreach (var invoke in Invokes.Where(i => Time.time >= i.time).ToList())
            {
                Invokes.Remove(invoke);
                Call(invoke.target, invoke.method);
            }

            RunEach("LateUpdate");
            StepCoroutines(endOfFrame: true);
        }

        /// <summary>
        /// The active object of the scene with this name (or any, with includeInactive), or null.
        /// </summary>
        public static GameObject Find(string name, bool includeInactive = false)
        {
            return Roots.SelectMany(root => root.Subtree()).FirstOrDefault(go => (includeInactive || go.activeInHierarchy) && go.name == name);
        }

        /// <summary>
        /// The screen as text: the cursor, then the active hierarchy, each object with what its
        /// components show; the selected object is marked with '>'.
        /// </summary>
        public static string Dump()
        {
            var text = new StringBuilder($"cursor: {(Cursor.visible ? "visible" : "hidden")}\n");
            foreach (var root in Roots)
            {
                Dump(root, 0, text);
            }

            return text.ToString();
        }

        private static void Dump(GameObject gameObject, int depth, StringBuilder text)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            bool selected = EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;
            var details = gameObject.components.Select(c => c.Describe()).Where(d => d != null);
            text.Append(new string(' ', depth * 2)).Append(selected ? "> " : "").Append(gameObject.name);
            text.AppendLine(string.Concat(details.Select(d => "  " + d)));
            foreach (var child in gameObject.transform.children)
            {
                Dump(child.gameObject, depth + 1, text);
            }
        }

        internal static IEnumerable<Component> SceneComponents()
        {
            return Roots.ToList().SelectMany(root => root.Subtree()).SelectMany(go => go.components);
        }

        internal static void Wake(Behaviour behaviour)
        {
            if (!behaviour.awoken && behaviour.gameObject.IsLive)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }

            if (behaviour.IsLive && !behaviour.enableCalled)
            {
                behaviour.enableCalled = true;
                Call(behaviour, "OnEnable");
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour.IsLive)
            {
                Wake(behaviour);
            }
            else if (behaviour.enableCalled)
            {
                behaviour.enableCalled = false;
                Call(behaviour, "OnDisable");
            }
        }

        /// <summary>
        /// Runs Awake/OnEnable or OnDisable through the object's subtree when it starts or stops
        /// running; an inactive object's coroutines stop.
        /// </summary>
        internal static void LivenessChanged(GameObject gameObject, bool wasLive)
        {
            if (wasLive == gameObject.IsLive)
            {
                return;
            }

            foreach (var behaviour in gameObject.Subtree().SelectMany(go => go.components).OfType<Behaviour>().ToList())
            {
                if (!wasLive)
                {
                    Wake(behaviour);
                }
                else if (!behaviour.gameObject.IsLive)
                {
                    EnabledChanged(behaviour);
                    Coroutines.Where(c => c.owner == behaviour).ToList().ForEach(c => c.IsDone = true);
                }
            }
        }

        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        continue;
                    }

                    object value = field.GetValue(from);
                    if (value is Events.UnityEventBase)
                    {
                        value = Activator.CreateInstance(value.GetType());
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (var item in list)
                        {
                            copy.Add(item is Object o && copies.TryGetValue(o, out var c) ? c : item);
                        }

                        value = copy;
                    }
                    else if (value is Object original && copies.TryGetValue(original, out var copied))
                    {
                        value = copied;
                    }

                    field.SetValue(to, value);
                }
            }
        }

        /// <summary>
        /// Calls a magic method or message by name, public or private, declared on the class or a
        /// base; value is passed when the method takes one parameter. An exception is logged.
        /// </summary>
        internal static object Call(object target, string methodName, object value = null)
        {
            var key = (target.GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = target.GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }

                methods[key] = method;
            }

            if (method == null)
            {
                return null;
            }

            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }

        private static List<Behaviour> LiveBehaviours(bool all = false)
        {
            return SceneComponents().OfType<Behaviour>().Where(b => all ? b.gameObject.IsLive : b.IsLive)
                .OrderBy(ExecutionOrder).ToList();
        }

        private static int ExecutionOrder(Behaviour behaviour)
        {
            Type type = behaviour.GetType();
            if (!executionOrders.TryGetValue(type, out int order))
            {
                executionOrders[type] = order = type.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
            }

            return order;
        }

        private static void RunEach(string methodName)
        {
            foreach (var behaviour in LiveBehaviours().Where(b => b.started))
            {
                if (behaviour.IsLive)
                {
                    Call(behaviour, methodName);
                }
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (var coroutine in Coroutines.ToList())
            {
                if (!coroutine.IsDone && coroutine.WaitsForEndOfFrame == endOfFrame && coroutine.IsReady())
                {
                    coroutine.Advance();
                }
            }

            Coroutines.RemoveAll(c => c.IsDone);
        }
    }
}
