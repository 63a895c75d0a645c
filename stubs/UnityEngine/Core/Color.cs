// Stand-in for Unity's UnityEngine.Color (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	public struct Color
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

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }

		// Unity compares colours approximately, like its vectors.
		public static bool operator ==(Color x, Color y)
		{
			float dr = x.r - y.r;
			float dg = x.g - y.g;
			float db = x.b - y.b;
			float da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
		}

		public static bool operator !=(Color x, Color y)
		{
			return !(x == y);
		}

		// Exact, field by field, unlike ==.
		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
