// Stand-in for Unity's UnityEngine.Quaternion (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	[Serializable]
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

		// Angles in degrees; applied around z, then x, then y (Unity's order).
		public static Quaternion Euler(float x, float y, float z)
		{
			return AxisRotation(0, y) * AxisRotation(1, x) * AxisRotation(2, z);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		private static Quaternion AxisRotation(int axis, float degrees)
		{
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			float c = (float)Math.Cos(half);
			switch (axis)
			{
				case 0: return new Quaternion(0f, s, 0f, c); // y
				case 1: return new Quaternion(s, 0f, 0f, c); // x
				default: return new Quaternion(0f, 0f, s, c); // z
			}
		}

		public Vector3 eulerAngles
		{
			get
			{
				// Rotation matrix entries of the (normalised) quaternion.
				double n = Math.Sqrt(x * x + y * y + z * z + w * w);
				if (n < 1e-12)
				{
					return Vector3.zero;
				}
				double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
				double r00 = 1 - 2 * (qy * qy + qz * qz);
				double r02 = 2 * (qx * qz + qw * qy);
				double r10 = 2 * (qx * qy + qw * qz);
				double r11 = 1 - 2 * (qx * qx + qz * qz);
				double r12 = 2 * (qy * qz - qw * qx);
				double r20 = 2 * (qx * qz - qw * qy);
				double r22 = 1 - 2 * (qx * qx + qy * qy);

				double ax, ay, az;
				double sinX = Math.Max(-1.0, Math.Min(1.0, -r12));
				ax = Math.Asin(sinX);
				if (Math.Abs(sinX) < 0.9999999)
				{
					ay = Math.Atan2(r02, r22);
					az = Math.Atan2(r10, r11);
				}
				else
				{
					ay = Math.Atan2(-r20, r00);
					az = 0;
				}
				return new Vector3(NormalizeDegrees(ax), NormalizeDegrees(ay), NormalizeDegrees(az));
			}
			set
			{
				this = Euler(value);
			}
		}

		private static float NormalizeDegrees(double radians)
		{
			double d = radians * 180.0 / Math.PI;
			d %= 360.0;
			if (d < 0)
			{
				d += 360.0;
			}
			// Snap values that are a rounding error away from a whole angle.
			double rounded = Math.Round(d);
			if (Math.Abs(d - rounded) < 1e-4)
			{
				d = rounded;
			}
			if (d >= 360.0)
			{
				d -= 360.0;
			}
			return (float)d;
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n < 1e-12f)
			{
				return identity;
			}
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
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
			Quaternion p = new Quaternion(v.x, v.y, v.z, 0f);
			Quaternion r = q * p * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}

		// Same rotation (q and -q included), as Unity compares.
		public static bool operator ==(Quaternion a, Quaternion b)
		{
			return Math.Abs(Dot(a, b)) > 0.999999f;
		}

		public static bool operator !=(Quaternion a, Quaternion b)
		{
			return !(a == b);
		}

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

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
		}
	}
}
