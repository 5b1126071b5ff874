using System;

using Fusion.Interop;
using Microsoft.Xna.Framework.Graphics;

namespace Fusion
{
	/// <summary>
	/// various helper methods
	/// </summary>
	public static class Util
	{
		/// <summary>
		/// knuths multiplicative hashing
		/// 
		/// http://en.wikipedia.org/wiki/Hash_function#Multiplicative_hashing
		/// 
		/// implemented as gamedesignhashextensions library was not included by default
		/// and i didn't wanted to add another dependency
		/// </summary>
		public static int KnuthHash(int val)
		{
			unchecked
			{
				// Wraps on overflow by design; 2654435761 does not fit in an int, so unchecked
				// keeps the cast.
				return val * (int)2654435761;
			}
		}

		public static bool VectorEq(XVector2 l, XVector2 r)
		{
			return l.x0 == r.x0 && l.x1 == r.x1;
		}

		public static bool VectorEq(XVector3 l, XVector3 r)
		{
			return l.x0 == r.x0 && l.x1 == r.x1 && l.x2 == r.x2;
		}

		public static bool VectorEq(XVector4 l, XVector4 r)
		{
			return l.x0 == r.x0 && l.x1 == r.x1 && l.x2 == r.x2 && l.x3 == r.x3;
		}

		public static int Hash(XVector2 vector)
		{
			return Fusion.Convert.Apply(ref vector).GetHashCode();
		}

		public static int Hash(XVector3 vector)
		{
			return Fusion.Convert.Apply(ref vector).GetHashCode();
		}

		public static int Hash(XVector4 vector)
		{
			return Fusion.Convert.Apply(ref vector).GetHashCode();
		}

		/// <summary>
		/// Rounds up to a power of two: 5 gives 8 and 8 stays 8. 0 gives 0, and anything above 2^30
		/// overflows.
		/// </summary>
		public static int ceilPow2(int x)
		{
			x -= 1;
			x |= x >> 1;
			x |= x >> 2;
			x |= x >> 4;
			x |= x >> 8;
			x |= x >> 16;
			return x + 1;
		}
	}
}
