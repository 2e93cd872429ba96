// Stand-in for Unity's 2D and 3D physics (UnityEngine), plain but real enough for a runner: box
// colliders, gravity, push-out from solid colliders, trigger messages, line and ray casts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        static string[] layers;

        // The layers of ProjectSettings/TagManager.asset, by index; -1 for a name not there.
        public static int NameToLayer(string layerName)
        {
            // With no TagManager.asset beside the program, every name gives -1, even Default,
            // which Unity always puts at 0.
            if (layers == null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
                string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
                layers = lines.SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-"))
                    .Select(l => l.Trim().Substring(1).Trim()).ToArray();
            }
            int i = Array.IndexOf(layers, layerName);
            return string.IsNullOrEmpty(layerName) ? -1 : i;
        }
    }

    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        internal bool Live { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }

        // Added to a sprite, it takes the sprite's size, as Unity does.
        internal override void OnAdded()
        {
            Sprite s = GetComponent<SpriteRenderer>()?.sprite;
            if (s != null) { size = s.bounds.size; offset = s.bounds.center; }
        }

        internal override Bounds WorldBounds() { return transform.WorldBox(offset, size); }
    }

    public class Rigidbody2D : Component
    {
        bool _kinematic;
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;

        // A kinematic body holds still: no gravity, no forces, no velocity.
        public bool isKinematic
        {
            get { return _kinematic; }
            // Unity still moves a kinematic body by a velocity set on it. Here the velocity is
            // zeroed, and Physics2D.Step skips kinematic bodies altogether, so a velocity set
            // later moves nothing.
            set { _kinematic = value; if (value) velocity = Vector2.zero; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (_kinematic) return;
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const float gravityY = -9.81f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Collider2D[] Colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.Live).ToArray();
        }

        // The first collider on a layer of the mask that the segment from start to end crosses.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -1)
        {
            var hit = new RaycastHit2D { fraction = float.MaxValue };
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float f = Enter(c.WorldBounds(), start, end - start);
                if (f < hit.fraction) hit = new RaycastHit2D { collider = c, fraction = f, point = start + (end - start) * f };
            }
            if (hit.collider == null) hit.fraction = 0;
            return hit;
        }

        // Where along from + t * d (t in 0..1) the segment enters the box, or MaxValue.
        internal static float Enter(Bounds b, Vector3 from, Vector3 d)
        {
            float t0 = 0, t1 = 1;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? from.x : from.y, v = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                if (v == 0) { if (o < lo || o > hi) return float.MaxValue; continue; }
                float a = (lo - o) / v, c = (hi - o) / v;
                t0 = Math.Max(t0, Math.Min(a, c));
                t1 = Math.Min(t1, Math.Max(a, c));
            }
            return t0 <= t1 ? t0 : float.MaxValue;
        }

        static bool Overlap(Bounds a, Bounds b, out float dx, out float dy)
        {
            dx = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x);
            dy = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
            return dx > 0 && dy > 0;
        }

        internal static void Step(float dt)
        {
            Collider2D[] colliders = Colliders();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.isKinematic) continue;
                body.velocity += new Vector2(0, gravityY * body.gravityScale * dt);
                Vector3 step = body.velocity * dt;
                body.transform.position += step;
                foreach (Collider2D own in body.GetComponents<Collider2D>().Where(c => c.Live))
                    foreach (Collider2D other in colliders)
                    {
                        if (own.isTrigger || other.isTrigger || other.gameObject == body.gameObject) continue;
                        Bounds a = own.WorldBounds(), b = other.WorldBounds();
                        if (!Overlap(a, b, out float dx, out float dy)) continue;
                        // Pushed back out the way it came in: sideways only when it was already
                        // level with the collider before this step.
                        Bounds before = new Bounds(a.center - step, a.size);
                        bool level = before.max.y > b.min.y && before.min.y < b.max.y;
                        Vector2 v = body.velocity;
                        if (level && dx < dy)
                        {
                            float sign = a.center.x < b.center.x ? -1 : 1;
                            body.transform.position += new Vector3(sign * dx, 0, 0);
                            if (v.x * sign < 0) v.x = 0;
                        }
                        else
                        {
                            float sign = a.center.y < b.center.y ? -1 : 1;
                            body.transform.position += new Vector3(0, sign * dy, 0);
                            if (v.y * sign < 0) v.y = 0;
                        }
                        body.velocity = v;
                    }
            }

            // A collider that starts to overlap a trigger, where one of the two has a body, sends
            // OnTriggerEnter2D to both objects.
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    if (!Overlap(a.WorldBounds(), b.WorldBounds(), out _, out _)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            // Only enter messages exist here. No OnTriggerStay2D, OnTriggerExit2D or
            // OnCollisionEnter2D is ever sent, unlike Unity.
            touching = now;
            foreach (var (a, b) in entered)
            {
                Message(a.gameObject, b);
                Message(b.gameObject, a);
            }
        }

        static void Message(GameObject go, Collider2D other)
        {
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) Engine.Call(m, "OnTriggerEnter2D", other);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void OnAdded()
        {
            Sprite s = GetComponent<SpriteRenderer>()?.sprite;
            if (s != null) { size = s.bounds.size; center = s.bounds.center; }
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        // Rays go along +z, as the camera casts them: the nearest box whose x and y hold the origin.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds box = c.transform.WorldBox(c.center, c.size);
                Vector3 o = ray.origin;
                if (o.x < box.min.x || o.x > box.max.x || o.y < box.min.y || o.y > box.max.y) continue;
                float d = box.min.z - o.z;
                if (d < 0 || d > maxDistance || d >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { collider = c, distance = d };
            }
            return hitInfo.collider != null;
        }
    }
}
