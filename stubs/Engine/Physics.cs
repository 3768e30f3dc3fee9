// Stand-in for UnityEngine's physics and camera: box colliders as world-space boxes, trigger
// messages between overlapping colliders each frame, Physics.Raycast, and a perspective Camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// Only BoxCollider gives a box here, so any other Collider never triggers and is never hit
        /// by Raycast. In Unity, every collider type takes part.
        /// </summary>
        internal virtual bool Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The world-space box around the collider's eight corners.</summary>
        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var p = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return true;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live() => Engine.SceneObjects()
            .Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>())
            .Where(c => c.enabled && !c.destroyed).ToList();

        /// <summary>Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to the scripts of both
        /// objects of each pair of overlapping colliders where one is a trigger.</summary>
        internal static void Step()
        {
            var boxes = new List<(Collider c, Vector3 min, Vector3 max)>();
            foreach (var c in Live())
                if (c.Bounds(out var min, out var max)) boxes.Add((c, min, max));
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    // Unity sends trigger messages only when at least one of the two objects has a
                    // Rigidbody, but this stub needs none.
                    if (!a.c.isTrigger && !b.c.isTrigger) continue;
                    if (a.c.gameObject == b.c.gameObject) continue;
                    // Overlap is tested between world-axis-aligned boxes around each collider, so
                    // rotated boxes can touch here where Unity's exact shapes would not.
                    if (a.max.x < b.min.x || b.max.x < a.min.x || a.max.y < b.min.y || b.max.y < a.min.y || a.max.z < b.min.z || b.max.z < a.min.z) continue;
                    now.Add((a.c, b.c));
                }
            }
            var previous = touching;
            touching = now;
            foreach (var pair in now)
                Message(pair, previous.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in previous)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                    Message(pair, "OnTriggerExit");
        }

        static void Message((Collider a, Collider b) pair, string name)
        {
            if (pair.a && pair.b) Engine.Send(pair.a.gameObject, name, pair.b);
            if (pair.a && pair.b) Engine.Send(pair.b.gameObject, name, pair.a);
        }

        /// <summary>The nearest collider box the ray enters, with the point and the face's normal.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            bool found = false;
            foreach (var c in Live())
            {
                if (!c.Bounds(out var min, out var max)) continue;
                // Because tmin starts at 0, a ray that begins inside a box hits it at the ray's
                // origin with a zero normal. Unity's Raycast ignores colliders that the ray starts
                // inside.
                float tmin = 0, tmax = best;
                int axisHit = -1;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(min, axis), hi = Get(max, axis);
                    if (Math.Abs(d) < 1e-8f)
                    {
                        if (o < lo || o > hi) miss = true;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin)
                    {
                        tmin = t1;
                        axisHit = axis;
                    }
                    tmax = Math.Min(tmax, t2);
                    if (tmin > tmax) miss = true;
                }
                if (miss || tmin >= best) continue;
                best = tmin;
                found = true;
                var normal = Vector3.zero;
                if (axisHit >= 0)
                {
                    float sign = Get(ray.direction, axisHit) > 0 ? -1 : 1;
                    normal = axisHit == 0 ? new Vector3(sign, 0, 0) : axisHit == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
                }
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * tmin, normal = normal };
            }
            return found;
        }

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        Vector3 Direction(Vector3 screen)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float aspect = (float)Screen.width / Screen.height;
            float x = (2f * screen.x / Screen.width - 1f) * tan * aspect;
            float y = (2f * screen.y / Screen.height - 1f) * tan;
            return new Vector3(x, y, 1f);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * Direction(position));

        /// <summary>The world point at depth position.z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * (Direction(position) * position.z);
    }
}
