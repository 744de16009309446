// Stand-in for the Unity engine's API: box and sphere colliders, rays and trigger messages, all
// worked out on the colliders' world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public abstract Bounds bounds { get; }

        internal bool Live
        {
            get { return Alive(this) && enabled && gameObject.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return Bounds.Of(transform, center, size); }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                Vector3 c = transform.position;
                return new Bounds { min = c - Vector3.one * r, max = c + Vector3.one * r };
            }
        }
    }

    public static class LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Obstacles" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (RaycastHit hit in RaycastAll(ray, maxDistance, layerMask))
            {
                if (hit.distance < hitInfo.distance)
                    hitInfo = hit;
            }
            return hitInfo.collider != null;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                // Each collider is tested through its axis-aligned world bounds, so a sphere is
                // hit as the cube around it; Unity casts against the collider's actual shape.
                float distance = ((1 << c.gameObject.layer) & layerMask) != 0 ? c.bounds.Hit(ray) : -1f;
                if (distance >= 0 && distance <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = distance });
            }
            return hits.ToArray();
        }

        private static List<Collider> Colliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject g in GameObject.all)
            {
                foreach (Component c in g.components)
                {
                    if (c is Collider && (c as Collider).Live)
                        colliders.Add(c as Collider);
                }
            }
            return colliders;
        }

        /// <summary>
        /// After each fixed step: overlaps that begin send OnTriggerEnter to both objects, and
        /// overlaps that end send OnTriggerExit. A collider that is gone leaves its pairs quietly.
        /// </summary>
        internal static void Step()
        {
            List<Collider> colliders = Colliders();
            Bounds[] bounds = colliders.ConvertAll(c => c.bounds).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(int, Collider, Collider)> entering = new List<(int, Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any overlap involving a trigger is reported here, while Unity sends trigger
                    // messages only when at least one of the two colliders has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && !OneBlock(a.transform, b.transform) && bounds[i].Overlaps(bounds[j]))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                            entering.Add((a.isTrigger ? i : j, a, b));
                    }
                }
            }
            // The older trigger hears first, so a range that was there reaches out to what is new.
            entering.Sort((x, y) => x.Item1.CompareTo(y.Item1));
            foreach ((int _, Collider a, Collider b) in entering)
                Tell(a, b, "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching)
            {
                if (!now.Contains((a, b)) && a.Live && b.Live)
                    Tell(a, b, "OnTriggerExit");
            }
            touching = now;
        }

        internal static void Clear()
        {
            touching.Clear();
        }

        private static bool OneBlock(Transform a, Transform b)
        {
            return a.root == b.root && (Ancestor(a, b) || Ancestor(b, a));
        }

        private static bool Ancestor(Transform a, Transform b)
        {
            for (Transform t = b; t != null; t = t.parent)
            {
                if (t == a)
                    return true;
            }
            return false;
        }

        private static void Tell(Collider a, Collider b, string message)
        {
            foreach (Component c in a.gameObject.components.ToArray())
                PlayerLoop.SendIfRunning(c, message, b);
            foreach (Component c in b.gameObject.components.ToArray())
                PlayerLoop.SendIfRunning(c, message, a);
        }
    }
}
