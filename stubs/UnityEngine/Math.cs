// Stand-in for the engine's math value types (Vector2, Vector3, Quaternion, Mathf, Color, Color32,
// Rect, Ray, Plane, Random), covering what the game's scripts call and what the stand-in engine
// needs. Written from the engine's documented behaviour: equality is approximate where the engine's
// is (Vector2, Vector3, Quaternion, Color), Lerp clamps t, Euler angles use the Z, X, Y order.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A 3D vector or point with float components.</summary>
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>A vector with z = 0.</summary>
        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            this.z = 0f;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }

        /// <summary>x, y, z for 0, 1, 2; any other index throws IndexOutOfRangeException.</summary>
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return x;
                    case 1:
                        return y;
                    case 2:
                        return z;
                    default:
                        throw new IndexOutOfRangeException("Invalid Vector3 index " + index + ".");
                }
            }
            set
            {
                switch (index)
                {
                    case 0:
                        x = value;
                        break;
                    case 1:
                        y = value;
                        break;
                    case 2:
                        z = value;
                        break;
                    default:
                        throw new IndexOutOfRangeException("Invalid Vector3 index " + index + ".");
                }
            }
        }

        public void Set(float newX, float newY, float newZ)
        {
            x = newX;
            y = newY;
            z = newZ;
        }

        public float sqrMagnitude
        {
            get { return x * x + y * y + z * z; }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        /// <summary>This vector scaled to length 1, or zero when its length is under 1e-5.</summary>
        public Vector3 normalized
        {
            get
            {
                float length = magnitude;
                if (length > 1e-5f)
                {
                    return new Vector3(x / length, y / length, z / length);
                }
                return zero;
            }
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(
                a.y * b.z - a.z * b.y,
                a.z * b.x - a.x * b.z,
                a.x * b.y - a.y * b.x);
        }

        /// <summary>Component-wise product.</summary>
        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        /// <summary>a + (b - a) * t with t clamped to 0..1.</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        /// <summary>a + (b - a) * t.</summary>
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        /// <summary>
        /// Spherical interpolation with t clamped to 0..1: the direction turns from a's toward b's by
        /// t times the angle between them, and the length goes linearly from |a| to |b|. When either
        /// vector is (nearly) zero or they are (nearly) parallel or opposite, this is Lerp. t = 0 gives
        /// a and t = 1 gives b exactly.
        /// </summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            if (t == 0f)
            {
                return a;
            }
            if (t == 1f)
            {
                return b;
            }
            double lengthA = Math.Sqrt((double)a.x * a.x + (double)a.y * a.y + (double)a.z * a.z);
            double lengthB = Math.Sqrt((double)b.x * b.x + (double)b.y * b.y + (double)b.z * b.z);
            if (lengthA < 1e-5 || lengthB < 1e-5)
            {
                return LerpUnclamped(a, b, t);
            }
            double ax = a.x / lengthA, ay = a.y / lengthA, az = a.z / lengthA;
            double bx = b.x / lengthB, by = b.y / lengthB, bz = b.z / lengthB;
            double cos = ax * bx + ay * by + az * bz;
            if (cos > 1.0 - 1e-6 || cos < -1.0 + 1e-6)
            {
                return LerpUnclamped(a, b, t);
            }
            // The unit vector in the plane of a and b, at right angles to a, on b's side.
            double px = bx - ax * cos, py = by - ay * cos, pz = bz - az * cos;
            double perpLength = Math.Sqrt(px * px + py * py + pz * pz);
            px /= perpLength;
            py /= perpLength;
            pz /= perpLength;
            double angle = Math.Acos(cos) * t;
            double c = Math.Cos(angle), s = Math.Sin(angle);
            double length = lengthA + (lengthB - lengthA) * t;
            return new Vector3(
                (float)((ax * c + px * s) * length),
                (float)((ay * c + py * s) * length),
                (float)((az * c + pz * s) * length));
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        /// <summary>True when the squared distance between the two is under 1e-10 (computed in float).</summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            float dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        /// <summary>Exact component equality (unlike ==, which is approximate).</summary>
        public bool Equals(Vector3 other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 && Equals((Vector3)other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        /// <summary>"(1.0, 2.0, 3.0)": one decimal, invariant culture.</summary>
        public override string ToString()
        {
            return "(" + Mathf.Format(x, "F1") + ", " + Mathf.Format(y, "F1") + ", " + Mathf.Format(z, "F1") + ")";
        }
    }

    /// <summary>A 2D vector or point with float components.</summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 down { get { return new Vector2(0f, -1f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }
        public static Vector2 left { get { return new Vector2(-1f, 0f); } }

        /// <summary>x, y for 0, 1; any other index throws IndexOutOfRangeException.</summary>
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return x;
                    case 1:
                        return y;
                    default:
                        throw new IndexOutOfRangeException("Invalid Vector2 index " + index + ".");
                }
            }
            set
            {
                switch (index)
                {
                    case 0:
                        x = value;
                        break;
                    case 1:
                        y = value;
                        break;
                    default:
                        throw new IndexOutOfRangeException("Invalid Vector2 index " + index + ".");
                }
            }
        }

        public void Set(float newX, float newY)
        {
            x = newX;
            y = newY;
        }

        public float sqrMagnitude
        {
            get { return x * x + y * y; }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        /// <summary>This vector scaled to length 1, or zero when its length is under 1e-5.</summary>
        public Vector2 normalized
        {
            get
            {
                float length = magnitude;
                if (length > 1e-5f)
                {
                    return new Vector2(x / length, y / length);
                }
                return zero;
            }
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (a - b).magnitude;
        }

        public static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }

        /// <summary>Component-wise product.</summary>
        public static Vector2 Scale(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }

        /// <summary>a + (b - a) * t with t clamped to 0..1.</summary>
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        /// <summary>a + (b - a) * t.</summary>
        public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator -(Vector2 a)
        {
            return new Vector2(-a.x, -a.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator *(float d, Vector2 a)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }

        /// <summary>True when the squared distance between the two is under 1e-10 (computed in float).</summary>
        public static bool operator ==(Vector2 a, Vector2 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            return dx * dx + dy * dy < 1e-10f;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        /// <summary>Drops z.</summary>
        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        /// <summary>z = 0.</summary>
        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        /// <summary>Exact component equality (unlike ==, which is approximate).</summary>
        public bool Equals(Vector2 other)
        {
            return x.Equals(other.x) && y.Equals(other.y);
        }

        public override bool Equals(object other)
        {
            return other is Vector2 && Equals((Vector2)other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        /// <summary>"(1.0, 2.0)": one decimal, invariant culture.</summary>
        public override string ToString()
        {
            return "(" + Mathf.Format(x, "F1") + ", " + Mathf.Format(y, "F1") + ")";
        }
    }

    /// <summary>A rotation as a quaternion (x, y, z vector part, w scalar part).</summary>
    public struct Quaternion : IEquatable<Quaternion>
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

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        /// <summary>The rotation b followed by the rotation a.</summary>
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        /// <summary>The point rotated by the rotation.</summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            // v' = v + w * t + q x t, with t = 2 (q x v) and q the vector part.
            double qx = rotation.x, qy = rotation.y, qz = rotation.z, qw = rotation.w;
            double vx = point.x, vy = point.y, vz = point.z;
            double tx = 2.0 * (qy * vz - qz * vy);
            double ty = 2.0 * (qz * vx - qx * vz);
            double tz = 2.0 * (qx * vy - qy * vx);
            return new Vector3(
                (float)(vx + qw * tx + (qy * tz - qz * ty)),
                (float)(vy + qw * ty + (qz * tx - qx * tz)),
                (float)(vz + qw * tz + (qx * ty - qy * tx)));
        }

        /// <summary>
        /// True when Dot(a, b) > 0.999999. The dot itself is compared, not its absolute value, so q and
        /// -q (the same rotation) are not equal.
        /// </summary>
        public static bool operator ==(Quaternion a, Quaternion b)
        {
            return Dot(a, b) > 0.999999f;
        }

        public static bool operator !=(Quaternion a, Quaternion b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The rotation of z degrees about the Z axis, then x degrees about the X axis, then y degrees
        /// about the Y axis, all about the fixed axes (q = qY * qX * qZ).
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double halfToRad = Math.PI / 360.0;
            double sx = Math.Sin(x * halfToRad), cx = Math.Cos(x * halfToRad);
            double sy = Math.Sin(y * halfToRad), cy = Math.Cos(y * halfToRad);
            double sz = Math.Sin(z * halfToRad), cz = Math.Cos(z * halfToRad);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        /// <summary>Euler(euler.x, euler.y, euler.z).</summary>
        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        /// <summary>
        /// The angles (x, y, z) in degrees, each in [0, 360), with Euler(x, y, z) equal to this
        /// rotation; x is taken in -90..90 (so 0..90 or 270..360). At x = ±90 (gimbal lock) only
        /// y - z or y + z is defined, and z is set to 0. Setting it sets the rotation to Euler(value).
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                double qx = x, qy = y, qz = z, qw = w;
                double norm = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
                if (norm < 1e-12)
                {
                    return Vector3.zero;
                }
                qx /= norm;
                qy /= norm;
                qz /= norm;
                qw /= norm;
                // Entries of the rotation matrix R = Ry * Rx * Rz, whose row 1 is
                // (cos x sin z, cos x cos z, -sin x) and column 2 is (sin y cos x, -sin x, cos y cos x).
                double m00 = 1.0 - 2.0 * (qy * qy + qz * qz);
                double m02 = 2.0 * (qx * qz + qw * qy);
                double m10 = 2.0 * (qx * qy + qw * qz);
                double m11 = 1.0 - 2.0 * (qx * qx + qz * qz);
                double m12 = 2.0 * (qy * qz - qw * qx);
                double m20 = 2.0 * (qx * qz - qw * qy);
                double m22 = 1.0 - 2.0 * (qx * qx + qy * qy);
                double cosX = Math.Sqrt(m10 * m10 + m11 * m11);
                double ax = Math.Atan2(-m12, cosX);
                double ay;
                double az;
                if (cosX < 1e-5)
                {
                    // Gimbal lock (x within about 0.0006 degrees of ±90, which covers the rounding of
                    // a float quaternion meant to be at ±90): only y - z or y + z is defined, so z is
                    // set to 0, and column 0 is then (cos y, 0, -sin y). Outside this band the angles
                    // come from the exact (double) matrix of the quaternion, whatever they are.
                    ay = Math.Atan2(-m20, m00);
                    az = 0.0;
                }
                else
                {
                    ay = Math.Atan2(m02, m22);
                    az = Math.Atan2(m10, m11);
                }
                return new Vector3(ToDegrees360(ax), ToDegrees360(ay), ToDegrees360(az));
            }
            set
            {
                this = Euler(value);
            }
        }

        private static float ToDegrees360(double radians)
        {
            float degrees = (float)(radians * (180.0 / Math.PI));
            if (degrees < 0f)
            {
                degrees += 360f;
            }
            if (degrees >= 360f || degrees == 0f)
            {
                // Also turns -0 into 0, and a tiny negative angle that rounds to 360 into 0.
                degrees = 0f;
            }
            return degrees;
        }

        /// <summary>The conjugate: the inverse of a unit quaternion.</summary>
        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        /// <summary>LookRotation(forward, Vector3.up).</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        /// <summary>
        /// The rotation that turns +Z onto forward and keeps +Y as close to upwards as possible.
        /// forward (nearly) zero gives identity; when upwards is parallel to forward (or zero), the
        /// shortest turn from +Z onto forward. The result has w >= 0.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            double fx = forward.x, fy = forward.y, fz = forward.z;
            double fLength = Math.Sqrt(fx * fx + fy * fy + fz * fz);
            if (fLength < 1e-5)
            {
                return identity;
            }
            fx /= fLength;
            fy /= fLength;
            fz /= fLength;
            // right = upwards x forward
            double rx = upwards.y * fz - upwards.z * fy;
            double ry = upwards.z * fx - upwards.x * fz;
            double rz = upwards.x * fy - upwards.y * fx;
            double rLength = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            double upLength = Math.Sqrt(
                (double)upwards.x * upwards.x + (double)upwards.y * upwards.y + (double)upwards.z * upwards.z);
            if (rLength <= 1e-7 * upLength || upLength == 0.0)
            {
                return ShortestTurnFromForward(fx, fy, fz);
            }
            rx /= rLength;
            ry /= rLength;
            rz /= rLength;
            // up = forward x right
            double ux = fy * rz - fz * ry;
            double uy = fz * rx - fx * rz;
            double uz = fx * ry - fy * rx;
            // The matrix with columns right, up, forward.
            return FromMatrix(rx, ux, fx, ry, uy, fy, rz, uz, fz);
        }

        private static Quaternion ShortestTurnFromForward(double fx, double fy, double fz)
        {
            // The turn from (0, 0, 1) onto f: axis (0, 0, 1) x f = (-fy, fx, 0), angle acos(fz).
            if (fz < -1.0 + 1e-12)
            {
                // Straight back: half a turn about +Y.
                return new Quaternion(0f, 1f, 0f, 0f);
            }
            double w = Math.Sqrt((1.0 + fz) / 2.0);
            double s = 1.0 / (2.0 * w);
            return new Quaternion((float)(-fy * s), (float)(fx * s), 0f, (float)w);
        }

        private static Quaternion FromMatrix(
            double m00, double m01, double m02,
            double m10, double m11, double m12,
            double m20, double m21, double m22)
        {
            double qx, qy, qz, qw;
            double trace = m00 + m11 + m22;
            if (trace > 0.0)
            {
                double s = 2.0 * Math.Sqrt(trace + 1.0);
                qw = s / 4.0;
                qx = (m21 - m12) / s;
                qy = (m02 - m20) / s;
                qz = (m10 - m01) / s;
            }
            else if (m00 >= m11 && m00 >= m22)
            {
                double s = 2.0 * Math.Sqrt(1.0 + m00 - m11 - m22);
                qw = (m21 - m12) / s;
                qx = s / 4.0;
                qy = (m01 + m10) / s;
                qz = (m02 + m20) / s;
            }
            else if (m11 >= m22)
            {
                double s = 2.0 * Math.Sqrt(1.0 + m11 - m00 - m22);
                qw = (m02 - m20) / s;
                qx = (m01 + m10) / s;
                qy = s / 4.0;
                qz = (m12 + m21) / s;
            }
            else
            {
                double s = 2.0 * Math.Sqrt(1.0 + m22 - m00 - m11);
                qw = (m10 - m01) / s;
                qx = (m02 + m20) / s;
                qy = (m12 + m21) / s;
                qz = s / 4.0;
            }
            if (qw < 0.0)
            {
                qx = -qx;
                qy = -qy;
                qz = -qz;
                qw = -qw;
            }
            double norm = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            return new Quaternion((float)(qx / norm), (float)(qy / norm), (float)(qz / norm), (float)(qw / norm));
        }

        /// <summary>
        /// Normalized linear interpolation with t clamped to 0..1, the shorter way round (b is negated
        /// when Dot(a, b) &lt; 0) until t reaches 1, which gives b.
        /// </summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (t >= 1f)
            {
                // The end is b itself, not -b, so a loop that lerps until == b ends.
                return b.normalized;
            }
            float s = 1f - t;
            if (Dot(a, b) < 0f)
            {
                t = -t;
            }
            return new Quaternion(
                a.x * s + b.x * t,
                a.y * s + b.y * t,
                a.z * s + b.z * t,
                a.w * s + b.w * t).normalized;
        }

        /// <summary>This quaternion scaled to length 1, or identity when its length is (nearly) zero.</summary>
        public Quaternion normalized
        {
            get
            {
                double norm = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
                if (norm < 1e-12)
                {
                    return identity;
                }
                return new Quaternion((float)(x / norm), (float)(y / norm), (float)(z / norm), (float)(w / norm));
            }
        }

        /// <summary>Exact component equality (unlike ==, which is approximate).</summary>
        public bool Equals(Quaternion other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        }

        public override bool Equals(object other)
        {
            return other is Quaternion && Equals((Quaternion)other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z, w);
        }

        /// <summary>"(0.0, 0.0, 0.0, 1.0)": one decimal, invariant culture.</summary>
        public override string ToString()
        {
            return "(" + Mathf.Format(x, "F1") + ", " + Mathf.Format(y, "F1") + ", "
                + Mathf.Format(z, "F1") + ", " + Mathf.Format(w, "F1") + ")";
        }
    }

    /// <summary>Float math helpers.</summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);
        public const float Infinity = float.PositiveInfinity;

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        public static float Tan(float f)
        {
            return (float)Math.Tan(f);
        }

        /// <summary>NaN outside -1..1.</summary>
        public static float Acos(float f)
        {
            return (float)Math.Acos(f);
        }

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        /// <summary>The smallest value; 0 for no values.</summary>
        public static float Min(params float[] values)
        {
            if (values.Length == 0)
            {
                return 0f;
            }
            float result = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                if (values[i] < result)
                {
                    result = values[i];
                }
            }
            return result;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        /// <summary>The largest value; 0 for no values.</summary>
        public static float Max(params float[] values)
        {
            if (values.Length == 0)
            {
                return 0f;
            }
            float result = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                if (values[i] > result)
                {
                    result = values[i];
                }
            }
            return result;
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        /// <summary>The nearest integer; halves go to the even one.</summary>
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        public static float Clamp01(float value)
        {
            if (value < 0f)
            {
                return 0f;
            }
            if (value > 1f)
            {
                return 1f;
            }
            return value;
        }

        /// <summary>a + (b - a) * t with t clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        /// <summary>a + (b - a) * t.</summary>
        public static float LerpUnclamped(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        /// <summary>
        /// value in the given format, invariant culture, with no minus sign when it shows as zero
        /// ("0.0", not "-0.0"), as the engine prints it.
        /// </summary>
        internal static string Format(float value, string format)
        {
            string text = value.ToString(format, CultureInfo.InvariantCulture);
            if (text.Length > 0 && text[0] == '-' && text.IndexOfAny(NonZeroDigits) < 0)
            {
                text = text.Substring(1);
            }
            return text;
        }

        private static readonly char[] NonZeroDigits = { '1', '2', '3', '4', '5', '6', '7', '8', '9', 'I', 'N' };
    }

    /// <summary>
    /// An RGBA colour with float channels, normally 0..1. == is approximate: true when the squared
    /// distance between the two as 4D vectors (r, g, b, a) is under 1e-10, the same rule as Vector3.
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>An opaque colour (a = 1).</summary>
        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = 1f;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
        public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
        /// <summary>a + (b - a) * t on each channel, with t clamped to 0..1.</summary>
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(
                a.r + (b.r - a.r) * t,
                a.g + (b.g - a.g) * t,
                a.b + (b.b - a.b) * t,
                a.a + (b.a - a.a) * t);
        }

        public static Color operator +(Color a, Color b)
        {
            return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        }

        public static Color operator -(Color a, Color b)
        {
            return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
        }

        /// <summary>Channel-wise product.</summary>
        public static Color operator *(Color a, Color b)
        {
            return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
        }

        public static Color operator *(Color a, float d)
        {
            return new Color(a.r * d, a.g * d, a.b * d, a.a * d);
        }

        public static Color operator *(float d, Color a)
        {
            return new Color(a.r * d, a.g * d, a.b * d, a.a * d);
        }

        /// <summary>True when the squared distance over (r, g, b, a) is under 1e-10 (computed in float).</summary>
        public static bool operator ==(Color lhs, Color rhs)
        {
            float dr = lhs.r - rhs.r;
            float dg = lhs.g - rhs.g;
            float db = lhs.b - rhs.b;
            float da = lhs.a - rhs.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color lhs, Color rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>Exact channel equality (unlike ==, which is approximate).</summary>
        public bool Equals(Color other)
        {
            return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        }

        public override bool Equals(object other)
        {
            return other is Color && Equals((Color)other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        /// <summary>"RGBA(1.000, 1.000, 1.000, 1.000)": three decimals, invariant culture.</summary>
        public override string ToString()
        {
            return "RGBA(" + Mathf.Format(r, "F3") + ", " + Mathf.Format(g, "F3") + ", "
                + Mathf.Format(b, "F3") + ", " + Mathf.Format(a, "F3") + ")";
        }
    }

    /// <summary>An RGBA colour with byte channels 0..255.</summary>
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>a + (b - a) * t on each channel, with t clamped to 0..1, rounded to the nearest byte.</summary>
        public static Color32 Lerp(Color32 a, Color32 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color32(
                LerpChannel(a.r, b.r, t),
                LerpChannel(a.g, b.g, t),
                LerpChannel(a.b, b.b, t),
                LerpChannel(a.a, b.a, t));
        }

        private static byte LerpChannel(byte from, byte to, float t)
        {
            return (byte)Math.Round(from + (to - from) * t);
        }

        /// <summary>Each channel / 255.</summary>
        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        /// <summary>Each channel clamped to 0..1, times 255, rounded (halves to even).</summary>
        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        private static byte ToByte(float channel)
        {
            return (byte)Math.Round(Mathf.Clamp01(channel) * 255f);
        }
    }

    /// <summary>A rectangle: position (x, y) of its minimum corner, and its width and height.</summary>
    public struct Rect : IEquatable<Rect>
    {
        private float xField;
        private float yField;
        private float widthField;
        private float heightField;

        public Rect(float x, float y, float width, float height)
        {
            xField = x;
            yField = y;
            widthField = width;
            heightField = height;
        }

        public float x
        {
            get { return xField; }
            set { xField = value; }
        }

        public float y
        {
            get { return yField; }
            set { yField = value; }
        }

        public float width
        {
            get { return widthField; }
            set { widthField = value; }
        }

        public float height
        {
            get { return heightField; }
            set { heightField = value; }
        }

        public Vector2 center
        {
            get { return new Vector2(xField + widthField / 2f, yField + heightField / 2f); }
        }

        public void Set(float x, float y, float width, float height)
        {
            xField = x;
            yField = y;
            widthField = width;
            heightField = height;
        }

        /// <summary>Exact comparison of x, y, width and height.</summary>
        public static bool operator ==(Rect lhs, Rect rhs)
        {
            return lhs.xField == rhs.xField && lhs.yField == rhs.yField
                && lhs.widthField == rhs.widthField && lhs.heightField == rhs.heightField;
        }

        public static bool operator !=(Rect lhs, Rect rhs)
        {
            return !(lhs == rhs);
        }

        public bool Equals(Rect other)
        {
            return xField.Equals(other.xField) && yField.Equals(other.yField)
                && widthField.Equals(other.widthField) && heightField.Equals(other.heightField);
        }

        public override bool Equals(object other)
        {
            return other is Rect && Equals((Rect)other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(xField, yField, widthField, heightField);
        }
    }

    /// <summary>A half-line from origin along direction (normalized by the constructor).</summary>
    public struct Ray
    {
        private Vector3 originField;
        private Vector3 directionField;

        public Ray(Vector3 origin, Vector3 direction)
        {
            originField = origin;
            directionField = direction.normalized;
        }

        public Vector3 origin
        {
            get { return originField; }
        }

        public Vector3 direction
        {
            get { return directionField; }
        }

        /// <summary>origin + direction * distance.</summary>
        public Vector3 GetPoint(float distance)
        {
            return originField + directionField * distance;
        }
    }

    /// <summary>A plane: the points p with Dot(normal, p) + distance = 0.</summary>
    public struct Plane
    {
        private Vector3 normalField;
        private float distanceField;

        /// <summary>The plane through inPoint at right angles to inNormal (normalized).</summary>
        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normalField = inNormal.normalized;
            distanceField = -Vector3.Dot(normalField, inPoint);
        }

        public Vector3 normal
        {
            get { return normalField; }
        }

        public float distance
        {
            get { return distanceField; }
        }

        /// <summary>
        /// Where the ray's line meets the plane: enter is the distance along the ray, and the result
        /// is true when that is in front of the origin (enter &gt; 0). Behind the origin, enter is
        /// negative and the result false; parallel to the plane, enter is 0 and the result false.
        /// </summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normalField);
            float toPlane = -Vector3.Dot(ray.origin, normalField) - distanceField;
            if (Math.Abs(along) < 1e-12f)
            {
                enter = 0f;
                return false;
            }
            enter = toPlane / along;
            return enter > 0f;
        }
    }

    /// <summary>Random numbers from one shared System.Random, which InitState reseeds.</summary>
    public static class Random
    {
        private static readonly object gate = new object();
        private static System.Random generator = new System.Random();

        /// <summary>Restarts the sequence from the seed, so the numbers that follow repeat.</summary>
        public static void InitState(int seed)
        {
            lock (gate)
            {
                generator = new System.Random(seed);
            }
        }

        /// <summary>A number in 0..1, both ends included.</summary>
        public static float value
        {
            get
            {
                lock (gate)
                {
                    // 2^24 + 1 evenly spaced values from 0 to 1, each exact in float.
                    return generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);
                }
            }
        }

        /// <summary>An int from min up to but not including max; min when max &lt;= min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            lock (gate)
            {
                return generator.Next(min, max);
            }
        }

        /// <summary>A float between min and max, both ends included (either order).</summary>
        public static float Range(float min, float max)
        {
            float result = min + (max - min) * value;
            float low = Math.Min(min, max);
            float high = Math.Max(min, max);
            return Math.Max(low, Math.Min(high, result));
        }
    }
}
