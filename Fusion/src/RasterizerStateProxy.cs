/*
 * Keeps cull mode, depth bias and scissor flag in a value-type key and hands out one cached XNA
 * RasterizerState per distinct key, built on first request.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Fusion.Interop;
using CullMode = Fusion.Interop.CullMode;

namespace Fusion
{
	public class RasterizerStateProxy : IRasterizerState
	{
		private Data data;

		public CullMode CullMode
		{
			get { return data.CullMode; }
			set { data.CullMode = value; }
		}

		public float DepthBias
		{
			get { return data.DepthBias; }
			set { data.DepthBias = value; }
		}

		public sbyte ScissorTestEnable
		{
			get { return data.ScissorTestEnable; }
			set { data.ScissorTestEnable = value; }
		}

		public RasterizerState RasterizerState
		{
			get
			{
				if (!cache.ContainsKey(data))
				{
					// A nonzero ScissorTestEnable turns scissor testing on.
					cache.Add(
						data,
						new RasterizerState()
						{
							CullMode			= (Microsoft.Xna.Framework.Graphics.CullMode)CullMode,
							DepthBias			= DepthBias,
							ScissorTestEnable	= ScissorTestEnable != 0
						});
				}
				return cache[data];
			}
		}

		/// <summary>
		/// Shared by every proxy and only ever added to.
		/// </summary>
		private static Dictionary<Data, RasterizerState> cache = new Dictionary<Data, RasterizerState>();

		public struct Data
		{
			public CullMode CullMode;
			public float DepthBias;
			public sbyte ScissorTestEnable;

			public override int GetHashCode()
			{
				// XORs the per-field hashes. Equals checks the same three fields, so keys that are
				// equal on them always reach the same cache entry.
				return
					Util.KnuthHash((int)CullMode)						 ^
					DepthBias.GetHashCode()								 ^
					Util.KnuthHash(ScissorTestEnable);
			}

			public override bool Equals(object obj)
			{
				if (obj is Data)
				{
					Data other = (Data)obj;

					return
						CullMode				== other.CullMode					&&
						DepthBias				== other.DepthBias					&&
						ScissorTestEnable		== other.ScissorTestEnable;
				}
				return false;
			}
		}
	}
}
