// Stand-in for the Unity engine (not Unity itself): 2D box colliders and ray casts over them, the
// mouse input the host sets, and PlayerPrefs kept in a text file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 point) => false;

        internal virtual float Entry(Vector2 origin, Vector2 direction) => float.PositiveInfinity;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        Vector2 Min => (Vector2)transform.position + offset - size / 2;
        Vector2 Max => (Vector2)transform.position + offset + size / 2;

        internal override bool Contains(Vector2 p)
        {
            return p.x >= Min.x && p.x <= Max.x && p.y >= Min.y && p.y <= Max.y;
        }

        /// <summary>Distance along the ray to the box (slab test); 0 when the ray starts inside.</summary>
        internal override float Entry(Vector2 origin, Vector2 direction)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] o = { origin.x, origin.y }, d = { direction.x, direction.y };
            float[] min = { Min.x, Min.y }, max = { Max.x, Max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return float.PositiveInfinity;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public Transform transform => collider ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();

        /// <summary>Hits nearest first, ties with the lower z first. A zero direction asks which
        /// colliders hold the point.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            bool point = direction.magnitude < 1e-9f;
            Vector2 unit = point ? direction : direction / direction.magnitude;
            foreach (Collider2D c in colliders.ToList())
            {
                if (c.isDestroyed || !c.enabled || !c.gameObject.inScene || !c.gameObject.activeInHierarchy)
                {
                    continue;
                }
                float d = point ? (c.Contains(origin) ? 0 : float.PositiveInfinity) : c.Entry(origin, unit);
                if (d <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = c, distance = d });
                }
            }
            return hits.OrderBy(h => h.distance).ThenBy(h => h.collider.transform.position.z).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            return RaycastAll(origin, direction, distance).FirstOrDefault();
        }
    }

    public static class Input
    {
        static bool down, up;

        public static Vector3 mousePosition;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>Stand-in only: the host presses the mouse at a screen point for the next frame.</summary>
        public static void Press(Vector3 screenPosition)
        {
            mousePosition = screenPosition;
            down = true;
        }

        /// <summary>Stand-in only: the host releases the mouse in the next frame.</summary>
        public static void Release()
        {
            up = true;
        }

        internal static void EndFrame()
        {
            down = up = false;
        }
    }

    /// <summary>Keys kept in a plain text file, one "key=I:value" or "key=S:value" a line, read at first
    /// use and written by Save. The file is named by the environment variable PLAYERPREFS_FILE
    /// (default: playerprefs.txt in the working folder); no file means no keys.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != "" ? p : "playerprefs.txt";

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(Path))
                    {
                        foreach (string line in File.ReadAllLines(Path).Where(l => l.Contains('=')))
                        {
                            values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && v.StartsWith("I:") && int.TryParse(v.Substring(2), out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) && v.StartsWith("S:") ? v.Substring(2) : defaultValue;
        }

        public static void SetInt(string key, int value) => Values[key] = "I:" + value;

        public static void SetString(string key, string value) => Values[key] = "S:" + value.Replace("\n", " ");

        public static void Save()
        {
            File.WriteAllLines(Path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
