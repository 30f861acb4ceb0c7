// Stand-in for the Unity player loop. Not part of Unity's API: the host program (player/) and the
// tests drive the simulated frames, keys, focus and scene loading through it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal struct PendingInvoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public float time;
        }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static bool deferAwake;
        internal static bool inFrame;

        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static double fixedTimeAccumulator;

        /// <summary>Runs one frame of 1 / Application.targetFrameRate seconds.</summary>
        public static void Step()
        {
            inFrame = true;
            // Every frame lasts exactly 1 / targetFrameRate seconds, or 1/30 when the rate is not
            // positive (60 gives about 0.0167). In Unity, frame time is measured from the clock,
            // and targetFrameRate only caps the rate.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.Advance(dt);
            keysDown.Clear();
            keysDown.UnionWith(pressedKeys);
            pressedKeys.Clear();

            RunStarts();
            fixedTimeAccumulator += dt;
            while (fixedTimeAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTimeAccumulator -= Time.fixedDeltaTime;
                SendToAll("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            SendToAll("Update");
            DG.Tweening.DOTween.Tick(dt);
            RunCoroutines();
            RunInvokes();
            while (pendingDestroys.Count > 0)
            {
                Object obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                if (obj)
                    DestroyNow(obj);
            }
            inFrame = false;
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30));
            for (int i = 0; i < frames; i++)
                Step();
        }

        /// <summary>Input.GetKeyDown reports the key during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressedKeys.Add(key);
        }

        public static void SetFocus(bool hasFocus)
        {
            SendToAll("OnApplicationFocus", hasFocus);
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            // Only the exception's type, its message and the first line of its stack trace are
            // printed, while Unity logs the whole exception with its full stack trace.
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        /// <summary>Finds a message on the class itself first and then its bases, private ones included.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out MethodInfo cached))
                return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && !method.IsAbstract)
                    {
                        found = method;
                        break;
                    }
                }
            }
            messageCache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the message if the behaviour has it; an exception is printed and stops only this call.</summary>
        internal static object Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = FindMessage(behaviour.GetType(), message);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        private static bool IsLive(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (IsLive(b) && b.started)
                    Send(b, message, args);
            }
        }

        /// <summary>Sends a physics message to every script on the object.</summary>
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                    Send(b, message, arg);
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.awoken && IsLive(b))
                {
                    b.started = true;
                    if (Send(b, "Start") is System.Collections.IEnumerator routine)
                        b.StartCoroutine(routine);
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                foreach (Coroutine coroutine in b.coroutines.ToArray())
                {
                    if (!coroutine.done && !b.destroyed && coroutine.IsDue())
                        coroutine.Step();
                    if (coroutine.done)
                        b.coroutines.Remove(coroutine);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke invoke in invokes.ToArray())
            {
                if (Time.time < invoke.time - 1e-5f)
                    continue;
                invokes.Remove(invoke);
                if (!invoke.owner.destroyed)
                    Send(invoke.owner, invoke.methodName);
            }
        }

        internal static Component NewComponent(Type type, GameObject go)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            go.Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                FillEmptyLists(behaviour);
                behaviours.Add(behaviour);
            }
            component.OnAttached();
            return component;
        }

        /// <summary>Public list and array fields start empty, as Unity serialises them.</summary>
        private static void FillEmptyLists(MonoBehaviour behaviour)
        {
            foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.GetValue(behaviour) != null)
                    continue;
                if (type.IsArray)
                    field.SetValue(behaviour, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    field.SetValue(behaviour, Activator.CreateInstance(type));
            }
        }

        /// <summary>Awake for the scripts of an active object and its children that have not had it.</summary>
        internal static void Awaken(GameObject go)
        {
            if (deferAwake || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Awaken(child.gameObject);
        }

        /// <summary>Awake for what became active; coroutines stop for what became inactive.</summary>
        internal static void OnActivationChanged(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                Awaken(go);
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b)
                    b.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children)
                OnActivationChanged(child.gameObject);
        }

        /// <summary>Runs the Awakes that were held back while a scene or a clone was being built.</summary>
        internal static void AwakenAll()
        {
            deferAwake = false;
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.transform.parent == null)
                    Awaken(go);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                gameObjects.Remove(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                if (b.awoken)
                    Send(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }
    }
}
