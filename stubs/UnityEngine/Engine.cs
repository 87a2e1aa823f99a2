// Stand-in for the Unity engine: the player loop that the host drives, frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static bool quitRequested;

        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> destroyQueue = new List<Object>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static void Step(float dt)
        {
            DestroyQueued();
            Time.Advance(dt);
            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (b && !b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    CallScript(b, "Start", null, false);
                }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (b && b.started && b.isActiveAndEnabled)
                {
                    CallScript(b, "Update", null, false);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.atEndOfFrame && c.resumeFrame <= Time.frameCount)
                {
                    Resume(c);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.atEndOfFrame)
                {
                    Resume(c);
                }
            }
            DestroyQueued();
            Input.EndFrame();
        }

        static void DestroyQueued()
        {
            foreach (Object obj in destroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
        }

        public static void SendApplicationPause(bool pause)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b && b.isActiveAndEnabled)
                {
                    CallScript(b, "OnApplicationPause", pause, false);
                }
            }
        }

        public static void Reset()
        {
            PlayerPrefs.Save();
            foreach (GameObject go in objects.ToArray())
            {
                DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            PlayerPrefs.Unload();
            Time.Reset();
            Input.Reset();
            quitRequested = false;
        }

        internal static IEnumerable<GameObject> Objects()
        {
            return objects.ToArray();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Attach(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (c.owner.activeInHierarchy)
                {
                    Awake(b);
                }
            }
        }

        static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            CallScript(b, "Awake", null, false);
            if (b && b.enabled && b.owner.activeInHierarchy)
            {
                CallScript(b, "OnEnable", null, false);
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (active == wasActive)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b)
                {
                    if (active && !b.awoken)
                    {
                        Awake(b);
                    }
                    else if (b.enabled)
                    {
                        CallScript(b, active ? "OnEnable" : "OnDisable", null, false);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.owner.activeFlag)
                {
                    ActivationChanged(child.owner, wasActive);
                }
            }
            if (!active)
            {
                coroutines.RemoveAll(c => !c.owner || !c.owner.isActiveAndEnabled);
            }
        }

        internal static RectTransform MakeRect(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform existing)
            {
                return existing;
            }
            RectTransform rect = new RectTransform();
            rect.owner = go;
            rect.CopyFrom(old);
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            rect.children = old.children;
            foreach (Transform child in rect.children)
            {
                child.parentTransform = rect;
            }
            go.components[0] = rect;
            return rect;
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> made = new List<Component>();
            GameObject clone = CloneTree(original, null, map, made);
            clone.name = original.name + "(Clone)";
            foreach (Component c in made)
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields typed directly as an Object are redirected to their copies
                        // in the clone, so references held inside arrays or lists still point into
                        // the original, unlike Unity's Instantiate, which remaps those too.
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object value && map.TryGetValue(value, out Object mapped))
                        {
                            f.SetValue(c, mapped);
                        }
                    }
                }
            }
            foreach (Component c in made)
            {
                Attach(c);
            }
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject go = new GameObject(original.name);
            go.activeFlag = original.activeFlag;
            if (original.transform is RectTransform rect)
            {
                MakeRect(go).sizeDelta = rect.sizeDelta;
            }
            go.transform.CopyFrom(original.transform);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // The copy is a memberwise clone of every field, private and unserialized ones
                // included, so runtime state carries over, unlike Unity's Instantiate, which
                // copies only serialized fields.
                Component copy = (Component)c.CloneShallow();
                copy.owner = go;
                if (copy is MonoBehaviour b)
                {
                    b.awoken = false;
                    b.started = false;
                }
                go.components.Add(copy);
                map[c] = copy;
                made.Add(copy);
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.owner, go.transform, map, made);
            }
            return go;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            // Destroying a game object here only marks it and its components destroyed and drops
            // them from the engine's lists, with no OnDisable or OnDestroy calls, unlike Unity,
            // which calls both on each destroyed script; the same holds for a single component
            // below.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.owner);
                }
                if (go.transform.parentTransform != null)
                {
                    go.transform.parentTransform.children.Remove(go.transform);
                }
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.destroyed = true;
                objects.Remove(go);
                behaviours.RemoveAll(b => b.owner == go);
                coroutines.RemoveAll(c => ReferenceEquals(c.owner.owner, go));
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    DestroyNow(c.owner);
                    return;
                }
                c.destroyed = true;
                c.owner.components.Remove(c);
                behaviours.Remove(c as MonoBehaviour);
                coroutines.RemoveAll(r => ReferenceEquals(r.owner, c));
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (!coroutines.Contains(c))
            {
                return;
            }
            bool alive;
            try
            {
                alive = c.owner && c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                alive = false;
            }
            if (!alive)
            {
                coroutines.Remove(c);
                return;
            }
            // Any yielded value other than WaitForEndOfFrame resumes on the next frame; unlike
            // Unity, a yielded Coroutine or nested IEnumerator is not waited for until it
            // finishes.
            c.atEndOfFrame = c.routine.Current is WaitForEndOfFrame;
            c.resumeFrame = Time.frameCount + 1;
        }

        internal static bool CallScript(MonoBehaviour b, string methodName, object value, bool withValue)
        {
            MethodInfo method = FindMethod(b.GetType(), methodName);
            if (method == null)
            {
                return false;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null : new object[] { value };
            if (parameters.Length > 0 && value == null && !withValue)
            {
                return false;
            }
            try
            {
                object result = method.Invoke(b, args);
                if (result is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string methodName)
        {
            string key = type.FullName + "." + methodName;
            if (methods.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }
    }
}
