// Stand-in for the Unity engine (not Unity itself): the UI widgets, the event system's UI ray cast
// and scene loading, with only what the game's scripts and the start use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction action) => listeners.Add(action);

        public void Invoke() => listeners.ToList().ForEach(a => a());
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Slider : Component
    {
        float current;

        public float maxValue = 1;

        public float value
        {
            get { return current; }
            set { current = Math.Clamp(value, 0, maxValue); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        public static EventSystem current => Engine.Find<EventSystem>().FirstOrDefault();

        /// <summary>The active UI objects whose screen rectangle (Transform.size around the position)
        /// holds the point, the top-most (last drawn) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (GameObject o in Engine.Find<GameObject>().Reverse())
            {
                Vector3 p = o.transform.position;
                Vector2 half = o.transform.size / 2;
                if (half.x > 0 && Math.Abs(eventData.position.x - p.x) <= half.x && Math.Abs(eventData.position.y - p.y) <= half.y)
                {
                    raycastResults.Add(new RaycastResult { gameObject = o });
                }
            }
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string active, pending;

        /// <summary>Stand-in only: the host registers the code that builds a scene.</summary>
        public static void Register(string name, Action build) => scenes[name] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Takes effect at the end of the frame: every object goes, then the scene is built
        /// again and every active object gets Awake; Start follows in the next frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            active = pending;
            pending = null;
            Engine.objects.Where(o => o.transform.parent is null).ToList().ForEach(o => Object.Destroy(o));
            Engine.DestroyQueued();
            Engine.coroutines.Clear();
            Engine.loading = true;
            try
            {
                scenes[active]();
            }
            finally
            {
                Engine.loading = false;
            }
            foreach (GameObject o in Engine.SceneObjects.Where(o => o.activeInHierarchy))
            {
                Engine.Wake(o);
            }
        }
    }
}
