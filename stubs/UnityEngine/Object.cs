// Stand-in for the Unity engine (not Unity itself): objects, components, the hierarchy and
// Instantiate/Destroy, with only what the game's scripts and the start call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDestroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.isDestroyed;
            bool bNull = b is null || b.isDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.isDestroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other is null && isDestroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // This stub returns the bare name, whereas Unity's Object.ToString adds the type in
            // brackets after it.
            return name;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = Engine.Clone(original, parent);
            Engine.WakeTree(clone);
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is dropped here, because Transform keeps no rotation; Unity
            // gives the clone that rotation.
            GameObject clone = Engine.Clone(original, null);
            clone.transform.position = position;
            Engine.WakeTree(clone);
            return clone;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Find<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Find<T>().ToArray();
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        /// <summary>Stand-in only: marks a prefab root; it and its children are outside the scene.</summary>
        public bool isPrefab;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool inScene
        {
            get { return !isDestroyed && !transform.root.gameObject.isPrefab; }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Collider2D collider)
            {
                Physics2D.colliders.Add(collider);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            List<GameObject> before = Engine.Tree(this).Where(o => o.activeInHierarchy).ToList();
            active = value;
            if (was == activeInHierarchy || !inScene || Engine.loading)
            {
                return;
            }
            if (value)
            {
                foreach (GameObject o in Engine.Tree(this).Where(o => o.activeInHierarchy))
                {
                    Engine.Wake(o);
                }
            }
            else
            {
                foreach (GameObject o in before)
                {
                    Engine.Disable(o);
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.isDestroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            if (!Engine.loading && inScene && activeInHierarchy)
            {
                // Wake sends OnEnable to every script on the object, so scripts that are already
                // enabled get it again here; Unity calls Awake and OnEnable only on the added
                // component.
                Engine.Wake(gameObject: this);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>Self first, then the children depth first; an object set inactive is skipped with
        /// its children. Only an object's own active flag counts, as UI.UpdateViewItemsUpgrade reads
        /// the upgrade items while their panel is closed.</summary>
        public T GetComponentInChildren<T>()
        {
            foreach (GameObject o in Engine.Tree(gameObject, true))
            {
                T found = o.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    /// <summary>
    /// In this stub, setting enabled to false still lets Update run and sends no OnDisable; in
    /// Unity it stops Update and calls OnDisable.
    /// </summary>
    public class Behaviour : Component
    {
        /// <summary>Stand-in only: read by the ray casts alone, which skip a disabled collider.</summary>
        public bool enabled = true;
    }

    public class Transform : Component
    {
        Vector3 local;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;
        /// <summary>Stand-in only: the rectangle of a UI object, in screen pixels around its position.</summary>
        public Vector2 size;

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 position
        {
            // The world position is the parent's position plus the local offset, with no scale or
            // rotation applied; Unity's Transform multiplies the local position by the parent's
            // scale and rotation first.
            get { return parentTransform is null ? local : parentTransform.position + local; }
            set { local = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentTransform is null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            // This matches a direct child by its name only, whereas Unity's Transform.Find also
            // takes a path such as "a/b" to search deeper.
            return children.FirstOrDefault(c => c.name == name);
        }

        public int GetSiblingIndex()
        {
            // For a root object the index runs over every registered object in creation order,
            // children and prefabs included; Unity numbers only the scene's root objects.
            return parentTransform is null ? Engine.objects.IndexOf(gameObject) : parentTransform.children.IndexOf(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Step();
            if (!coroutine.done)
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.done = true;
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly System.Collections.IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (!Engine.Run(owner, () => routine.MoveNext()))
            {
                done = true;
                return;
            }
            resumeFrame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, including WaitForEndOfFrame and a
            // yielded Coroutine, resumes on the next frame here; Unity resumes after
            // WaitForEndOfFrame at the end of the same frame, and after a yielded Coroutine only
            // when that coroutine ends.
            resumeTime = routine.Current is WaitForSeconds wait ? Engine.time + wait.seconds - 1e-6 : 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.time; }
        }

        public static float deltaTime
        {
            get { return Engine.deltaTime; }
        }

        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // The message goes to standard output only here, whereas Unity also records it in its
            // log file and its Console window.
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height = 8)
        {
        }
    }

    /// <summary>
    /// Stand-in only: the frame loop that the host (the start) steps, the object registry and the
    /// message calls Unity makes to scripts.
    /// </summary>
    public static class Engine
    {
        public static float deltaTime = 0.02f;
        internal static double time;
        internal static bool loading;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Every live object of the scene, in creation order.</summary>
        public static List<GameObject> SceneObjects
        {
            get { return objects.Where(o => o.inScene).ToList(); }
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        public static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        public static void Frame()
        {
            Time.frameCount++;
            time += deltaTime;

            List<Action> actions = nextFrame.ToList();
            nextFrame.Clear();
            actions.ForEach(a => a());

            List<GameObject> snapshot = SceneObjects;
            foreach (GameObject o in snapshot)
            {
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.awoken && !b.started && !b.isDestroyed && o.activeInHierarchy)
                    {
                        b.started = true;
                        if (Send(b, "Start") is System.Collections.IEnumerator routine)
                        {
                            b.StartCoroutine(routine);
                        }
                    }
                }
            }

            foreach (GameObject o in snapshot)
            {
                foreach (Component c in o.components.ToList())
                {
                    if (c.isDestroyed || !o.activeInHierarchy)
                    {
                        continue;
                    }
                    if (c is MonoBehaviour b && b.started)
                    {
                        Send(b, "Update");
                    }
                    else if (c is Animator animator)
                    {
                        animator.Tick();
                    }
                }
            }

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                if (!c.done && Time.frameCount >= c.resumeFrame && time >= c.resumeTime)
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);

            Input.EndFrame();
            DestroyQueued();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.isDestroyed)
                {
                    continue;
                }
                if (obj is Component component)
                {
                    // A destroyed script component gets no OnDisable or OnDestroy here; Unity
                    // calls both on a script that was active when it is destroyed.
                    component.isDestroyed = true;
                    component.gameObject.components.Remove(component);
                    continue;
                }
                GameObject go = (GameObject)obj;
                List<GameObject> tree = Tree(go).ToList();
                if (go.inScene)
                {
                    tree.Where(o => o.activeInHierarchy).ToList().ForEach(Disable);
                    foreach (GameObject o in tree)
                    {
                        foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                        {
                            Send(b, "OnDestroy");
                        }
                    }
                }
                go.transform.SetParent(null);
                foreach (GameObject o in tree)
                {
                    o.isDestroyed = true;
                    o.components.ForEach(c => c.isDestroyed = true);
                    objects.Remove(o);
                }
            }
            Physics2D.colliders.RemoveAll(c => c.isDestroyed);
        }

        internal static IEnumerable<GameObject> Tree(GameObject root, bool activeSelfOnly = false)
        {
            if (activeSelfOnly && !root.activeSelf)
            {
                yield break;
            }
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject o in Tree(child.gameObject, activeSelfOnly))
                {
                    yield return o;
                }
            }
        }

        internal static IEnumerable<T> Find<T>()
        {
            foreach (GameObject o in objects.ToList())
            {
                if (typeof(T) == typeof(GameObject))
                {
                    if (o.inScene && o.activeInHierarchy)
                    {
                        yield return (T)(object)o;
                    }
                    continue;
                }
                if (!o.inScene || !o.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in o.components)
                {
                    if (c is T t && !c.isDestroyed)
                    {
                        yield return t;
                    }
                }
            }
        }

        internal static void Wake(GameObject gameObject)
        {
            foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                Send(b, "OnEnable");
            }
        }

        internal static void WakeTree(GameObject root)
        {
            if (root.inScene && !loading)
            {
                Tree(root).Where(o => o.activeInHierarchy).ToList().ForEach(Wake);
            }
        }

        internal static void Disable(GameObject gameObject)
        {
            foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken))
            {
                Send(b, "OnDisable");
                coroutines.Where(c => c.owner == b).ToList().ForEach(c => c.done = true);
            }
        }

        /// <summary>Calls a script's message method (Awake, Start, Update...) if it has one; an
        /// exception is reported, as Unity logs it, and the frame goes on.</summary>
        internal static object Send(MonoBehaviour target, string message)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            object result = null;
            if (method != null)
            {
                Run(target, () => { result = method.Invoke(target, null); return true; });
            }
            return result;
        }

        internal static bool Run(Object context, Func<bool> action)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.Error.WriteLine("Exception in " + context?.name + ": " + inner);
                return false;
            }
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    CopyFields(source, (Component)pair.Value, map);
                }
            }
            return clone;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.size = original.transform.size;
            foreach (Component c in original.components.Skip(1))
            {
                Component component = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(component);
                map[c] = component;
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>Copies the serialized fields, as Unity does; references into the copied hierarchy
        /// point into the copy, curves, gradients and arrays are copied, other references shared.</summary>
        static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            string space = source.GetType().Namespace ?? "";
            bool engineType = space.StartsWith("UnityEngine") || space == "TMPro";
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || !(engineType || field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out object mapped) ? mapped : obj;
                case AnimationCurve curve:
                    return new AnimationCurve(curve.keys);
                case Gradient gradient:
                    return new Gradient { colorKeys = (GradientColorKey[])gradient.colorKeys.Clone() };
                case Array array:
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                    }
                    return copy;
                default:
                    // A List or another serializable class held in a field is shared by the
                    // original and the clone here; Unity serializes such fields, so the clone gets
                    // its own copy.
                    return value;
            }
        }
    }
}
