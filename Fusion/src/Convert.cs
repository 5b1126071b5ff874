using Microsoft.Xna.Framework;
using Fusion.Interop;

namespace Fusion
{
	/// <summary>
	/// Turns the interop structs into XNA's and back.
	/// </summary>
	public static class Convert
	{
		public static Vector2 Apply(ref XVector2 v)
		{
			return new Vector2(v.x0, v.x1);
		}

		public static Vector3 Apply(ref XVector3 v)
		{
			return new Vector3(v.x0, v.x1, v.x2);
		}

		public static Vector4 Apply(ref XVector4 v)
		{
			return new Vector4(v.x0, v.x1, v.x2, v.x3);
		}

		/// <summary>
		/// Matrix44 and XNA's Matrix name the same cells.
		/// </summary>
		public static Matrix Apply(ref Matrix44 m)
		{
			return new Matrix(
				m.M11, m.M12, m.M13, m.M14,
				m.M21, m.M22, m.M23, m.M24,
				m.M31, m.M32, m.M33, m.M34,
				m.M41, m.M42, m.M43, m.M44);
		}

		public static Rectangle Apply(ref XRect r)
		{
			return new Rectangle(r.X, r.Y, r.Width, r.Height);
		}

		public static XRect Apply(Rectangle r)
		{
			return new XRect { Height = r.Height, Width = r.Width, X = r.X, Y = r.Y };
		}
	}
}
