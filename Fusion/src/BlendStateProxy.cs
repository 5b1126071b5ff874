/*
 * Holds blend settings in a value-type key and turns them into an XNA BlendState on demand. The
 * getter looks the key up in a static cache shared by all proxies. It builds a new state only for
 * settings it has not seen before, so proxies with equal settings get the same object. Data
 * supplies the hashing and equality the cache relies on.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Fusion.Interop;
using Blend = Fusion.Interop.Blend;
using BlendFunction = Fusion.Interop.BlendFunction;

namespace Fusion
{
	public class BlendStateProxy : IBlendState
	{
		private Data data;

		public BlendFunction	AlphaBlendFunction		{ get { return data.AlphaBlendFunction; }	set { data.AlphaBlendFunction = value; } }
		public Blend			AlphaDestinationBlend	{ get { return data.AlphaDestinationBlend; } set { data.AlphaDestinationBlend = value; } }
		public Blend			AlphaSourceBlend		{ get { return data.AlphaSourceBlend; } set { data.AlphaSourceBlend = value; } }
		public BlendFunction	ColorBlendFunction		{ get { return data.ColorBlendFunction; } set { data.ColorBlendFunction = value; } }
		public XVector4			BlendFactor				{ get { return data.BlendFactor; } set { data.BlendFactor = value; } }

		public Blend			ColorDestinationBlend	{
			get { return data.AlphaDestinationBlend; }
			set { data.AlphaDestinationBlend = value; }
		}
		public Blend			ColorSourceBlend		{
			get { return data.AlphaSourceBlend; }
			set { data.AlphaSourceBlend = value; }
		}

		/// <summary>
		/// Defaults the blend to source One and destination Zero (opaque), unless later changed.
		/// </summary>
		public BlendStateProxy()
		{
			// adjust defaults
			AlphaDestinationBlend = Blend.Zero;
			AlphaSourceBlend = Blend.One;
		}

		public BlendState BlendState
		{
			get
			{
				if (!cache.ContainsKey(data))
				{
					// The value is copied to a local because Convert.Apply takes its argument by
					// ref, which a property cannot supply.
					XVector4 blendFactor = BlendFactor;

					cache.Add(
						data,
						new BlendState()
						{
							AlphaBlendFunction		= (Microsoft.Xna.Framework.Graphics.BlendFunction)AlphaBlendFunction,
							AlphaDestinationBlend	= (Microsoft.Xna.Framework.Graphics.Blend)AlphaDestinationBlend,
							AlphaSourceBlend		= (Microsoft.Xna.Framework.Graphics.Blend)AlphaSourceBlend,
							ColorBlendFunction		= (Microsoft.Xna.Framework.Graphics.BlendFunction)ColorBlendFunction,

							ColorDestinationBlend = (Microsoft.Xna.Framework.Graphics.Blend)ColorDestinationBlend,
							ColorSourceBlend = (Microsoft.Xna.Framework.Graphics.Blend)ColorSourceBlend,

							BlendFactor				= new Microsoft.Xna.Framework.Color(Fusion.Convert.Apply(ref blendFactor))
						});
				}
				return cache[data];
			}
		}

		/// <summary>
		/// Holds one entry per distinct Data value; the class only ever adds entries, so they last
		/// for the life of the process.
		/// </summary>
		private static Dictionary<Data, BlendState> cache = new Dictionary<Data, BlendState>();

		public struct Data
		{
			public Blend			AlphaDestinationBlend;
			public Blend			AlphaSourceBlend;
			public BlendFunction	AlphaBlendFunction;
			public BlendFunction	ColorBlendFunction;
			public XVector4			BlendFactor;

			public override int GetHashCode()
			{
				unchecked
				{
					// Each enum is offset before hashing so that equal values in different fields
					// don't cancel under XOR. With all four fields set to 2, two pairs of equal
					// hashes would XOR to zero without offsets, while here the inputs are 2, 7, 20
					// and 33.
					return Util.KnuthHash((int)AlphaBlendFunction) ^ Util.KnuthHash((int)AlphaDestinationBlend + 5) ^ Util.KnuthHash((int)AlphaSourceBlend + 5 + 13) ^
						Util.KnuthHash((int)ColorBlendFunction + 5 + 13 + 13) ^
						Util.Hash(BlendFactor);
				}
			}

			public override bool Equals(object obj)
			{
				if (obj is Data)
				{
					Data other = (Data)obj;

					// Compares the same fields the hash uses, with the factor compared component
					// by component.
					return
						AlphaBlendFunction			== other.AlphaBlendFunction			&&
						AlphaDestinationBlend		== other.AlphaDestinationBlend		&&
						AlphaSourceBlend			== other.AlphaSourceBlend			&&
						ColorBlendFunction			== other.ColorBlendFunction			&&

						Util.VectorEq(BlendFactor, other.BlendFactor);
				}
				return false;
			}
		}
	}
}
