// Stand-in for Unity, not the engine: input, the camera, colliders and raycasts, sound and the UI
// parts that src/ uses, each with only the members that its scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { A, D, E, Q, S, Z, Escape, Mouse0, Mouse1 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static float mouseX, mouseY;
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0;

        /// <summary>The host's input for the coming frames: a press shows as down for one frame, a release as up.</summary>
        public static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
            up.Add(key);
        }

        /// <summary>The mouse's movement for the next frame.</summary>
        public static void Move(float x, float y)
        {
            mouseX = x;
            mouseY = y;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            Move(0, 0);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

        /// <summary>This camera looks straight down: a screen point (x, y) lies over world (x, z) offset by the camera's own.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + pos.x, c.y, c.z + pos.y), Vector3.down);
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public bool Intersects(Bounds other) =>
            Math.Abs(center.x - other.center.x) * 2 <= size.x + other.size.x
            && Math.Abs(center.y - other.center.y) * 2 <= size.y + other.size.y
            && Math.Abs(center.z - other.center.z) * 2 <= size.z + other.size.z;

        /// <summary>The distance along the ray to the box, or null when it misses.</summary>
        internal float? IntersectRay(Ray ray)
        {
            System.Numerics.Vector3 origin = ray.origin, direction = ray.direction, low = center - size * 0.5f, high = center + size * 0.5f;
            float near = 0, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0)
                {
                    if (origin[i] < low[i] || origin[i] > high[i]) return null;
                    continue;
                }
                float t1 = (low[i] - origin[i]) / direction[i], t2 = (high[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : null;
        }
    }

    /// <summary>A box centred on its object.</summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Bounds bounds => new Bounds { center = transform.position, size = size };
    }

    public static class Physics
    {
        /// <summary>The nearest active collider on the mask's layers that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float? distance = c.bounds.IntersectRay(ray);
                if (distance <= nearest)
                {
                    nearest = distance.Value;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public void Play() => Console.WriteLine($"Play {gameObject.name} at volume {volume}");
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
        public float alpha = 1;
        public void SetText(string sourceText) => text = sourceText;
    }
}

// Only so that the usings of EnemyScript.cs resolve.
namespace UnityEngine.Rendering { internal class Marker { } }
namespace UnityEngine.UIElements { internal class Marker { } }
