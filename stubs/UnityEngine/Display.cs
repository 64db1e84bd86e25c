// Stand-in for the Unity engine (not Unity itself): sprites, colours, curves, the camera and the
// animator, with no renderer behind them; only what the game's scripts and the start use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder picture that has only a name.</summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite has no public constructor and is made by Sprite.Create or loaded as an
        /// asset; this one holds only a name, with no texture or rect.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);

        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time)
        {
            this.color = color;
            this.time = time;
        }
    }

    public class Gradient
    {
        /// <summary>
        /// This stub has no alphaKeys, so alpha is blended from the colour keys, whereas Unity's
        /// Gradient takes alpha only from its separate alphaKeys.
        /// </summary>
        public GradientColorKey[] colorKeys = new GradientColorKey[0];

        /// <summary>Linear between the keys, held past the first and the last.</summary>
        public Color Evaluate(float time)
        {
            GradientColorKey[] keys = colorKeys.OrderBy(k => k.time).ToArray();
            if (keys.Length == 0)
            {
                return Color.white;
            }
            if (time <= keys[0].time)
            {
                return keys[0].color;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                    Color a = keys[i - 1].color, b = keys[i].color;
                    return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
                }
            }
            return keys[keys.Length - 1].color;
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        List<Keyframe> list = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return list.ToArray(); }
            set { list = value.OrderBy(k => k.time).ToList(); }
        }

        public int AddKey(Keyframe key)
        {
            // A key at a time already in the curve is inserted before the existing key here;
            // Unity's AddKey adds nothing in that case and returns -1.
            int index = list.Count(k => k.time < key.time);
            list.Insert(index, key);
            return index;
        }

        /// <summary>A Hermite curve between neighbouring keys, held outside them.</summary>
        public float Evaluate(float time)
        {
            if (list.Count == 0)
            {
                return 0;
            }
            if (time <= list[0].time)
            {
                return list[0].value;
            }
            for (int i = 1; i < list.Count; i++)
            {
                Keyframe a = list[i - 1], b = list[i];
                if (time <= b.time)
                {
                    float dt = b.time - a.time;
                    float t = (time - a.time) / dt;
                    float t2 = t * t, t3 = t2 * t;
                    return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
                        + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
                }
            }
            return list[list.Count - 1].value;
        }
    }

    public enum SleepTimeout
    {
        NeverSleep = -1
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1080 by 1920 here, whereas Unity's Screen reports the real
        /// resolution.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static SleepTimeout sleepTimeout;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Engine.Find<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x - Screen.width / 2f) * unit, p.y + (screen.y - Screen.height / 2f) * unit, p.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 p = transform.position;
            return new Vector3((world.x - p.x) / unit + Screen.width / 2f, (world.y - p.y) / unit + Screen.height / 2f, world.z - p.z);
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>Remembers what was last triggered or played. A state the scene gives it starts on its
    /// trigger and, when its length has passed, calls OnStateExit on its behaviours.</summary>
    public class Animator : Component
    {
        sealed class State
        {
            public string trigger;
            public float length;
            public StateMachineBehaviour[] behaviours;
        }

        List<State> states = new List<State>();
        State running;
        float elapsed;

        public string lastTrigger { get; private set; }
        public string lastPlayed { get; private set; }

        /// <summary>Stand-in only: the scene's state for a trigger.</summary>
        public void AddState(string trigger, float length, params StateMachineBehaviour[] behaviours)
        {
            states = new List<State>(states) { new State { trigger = trigger, length = length, behaviours = behaviours } };
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            State state = states.FirstOrDefault(s => s.trigger == name);
            if (state != null)
            {
                running = state;
                elapsed = 0;
            }
        }

        public void Play(string stateName)
        {
            // Play only records the name here, whereas Unity's Animator enters that state.
            lastPlayed = stateName;
        }

        internal void Tick()
        {
            if (running == null)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= running.length)
            {
                State ended = running;
                running = null;
                foreach (StateMachineBehaviour behaviour in ended.behaviours)
                {
                    Engine.Run(this, () => { behaviour.OnStateExit(this, new AnimatorStateInfo(), 0); return true; });
                }
            }
        }
    }
}
