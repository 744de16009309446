// Stand-in for the Unity engine's API: vectors, rotations, rays, bounds and random numbers.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        /// <summary>
        /// The angle in degrees between from and to, signed by the side of the axis the cross
        /// product points to; a cross product across the axis counts as positive.
        /// </summary>
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            float lengths = from.magnitude * to.magnitude;
            float angle = lengths < 1e-15f ? 0f
                : (float)(Math.Acos(Math.Clamp(Dot(from, to) / lengths, -1f, 1f)) * 180.0 / Math.PI);
            return Dot(axis, Cross(from, to)) < 0 ? -angle : angle;
        }

        public override string ToString()
        {
            return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>
        /// Rotates about z, then x, then y, by the given degrees.
        /// </summary>
        public static Quaternion Euler(Vector3 euler)
        {
            return Axis(0, 1, 0, euler.y) * Axis(1, 0, 0, euler.x) * Axis(0, 0, 1, euler.z);
        }

        private static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360.0;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public Vector3 eulerAngles
        {
            get
            {
                float ex = (float)Math.Asin(Math.Clamp(-2f * (y * z - w * x), -1f, 1f));
                float ey = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                float ez = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        private static float Degrees(float radians)
        {
            float d = (float)Math.Round(radians * 180.0 / Math.PI, 4);
            return d < 0 ? d + 360f : d % 360f;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1f / direction.magnitude);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;

        public Transform transform { get { return collider.transform; } }
    }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        public Vector3 size { get { return max - min; } }

        /// <summary>
        /// The smallest box holding the given box of the transform's local space.
        /// </summary>
        internal static Bounds Of(Transform t, Vector3 center, Vector3 size)
        {
            Bounds b = new Bounds();
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = t.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
                b.min = i == 0 ? corner : new Vector3(Math.Min(b.min.x, corner.x), Math.Min(b.min.y, corner.y), Math.Min(b.min.z, corner.z));
                b.max = i == 0 ? corner : new Vector3(Math.Max(b.max.x, corner.x), Math.Max(b.max.y, corner.y), Math.Max(b.max.z, corner.z));
            }
            return b;
        }

        internal bool Overlaps(Bounds o)
        {
            return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
        }

        /// <summary>
        /// Distance along the ray to the box (0 when the ray starts inside), or -1 for a miss.
        /// </summary>
        internal float Hit(Ray ray)
        {
            float near = 0f, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return -1f;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1f;
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }
}
