/*
 * Keeps depth settings in a value-type key and maps each distinct key to one cached XNA
 * DepthStencilState. The state is built on first request and reused by every proxy with equal
 * settings.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Fusion.Interop;
using CompareFunction = Fusion.Interop.CompareFunction;

namespace Fusion
{
	public class DepthStencilStateProxy : IDepthStencilState
	{
		private Data data;

		public sbyte DepthBufferEnable
		{
			get { return data.DepthBufferEnable; }
			set { data.DepthBufferEnable = value; }
		}

		public CompareFunction DepthBufferFunction
		{
			get { return data.DepthBufferFunction; }
			set { data.DepthBufferFunction = value; }
		}

		public sbyte DepthBufferWriteEnable
		{
			get { return data.DepthBufferWriteEnable; }
			set { data.DepthBufferWriteEnable = value; }
		}

		public DepthStencilState DepthStencilState
		{
			get
			{
				if (!cache.ContainsKey(data))
				{
					// The sbyte write flag becomes a bool, so any nonzero value enables depth
					// writes.
					cache.Add(
						data,
						new DepthStencilState()
						{
							// always set this to false, as we will leave depth test as disabled at this moment
							DepthBufferEnable = false,
							DepthBufferFunction		= (Microsoft.Xna.Framework.Graphics.CompareFunction)DepthBufferFunction,
							DepthBufferWriteEnable	= DepthBufferWriteEnable != 0,
						});
				}
				return cache[data];
			}
		}

		/// <summary>
		/// Static and private, so it is shared by all instances and only ever added to.
		/// </summary>
		private static Dictionary<Data, DepthStencilState> cache = new Dictionary<Data, DepthStencilState>();

		public struct Data
		{
			public sbyte DepthBufferEnable
			{
				get;
				set;
			}
			public CompareFunction DepthBufferFunction
			{
				get;
				set;
			}
			public sbyte DepthBufferWriteEnable
			{
				get;
				set;
			}

			public override int GetHashCode()
			{
				// Combines the three properties with XOR; equal keys always hash alike, which is
				// what the cache needs to find existing entries.
				return
					Util.KnuthHash(DepthBufferEnable)						 ^
					DepthBufferFunction.GetHashCode()						 ^
					Util.KnuthHash(DepthBufferWriteEnable);
			}

			public override bool Equals(object obj)
			{
				if (obj is Data)
				{
					Data other = (Data)obj;

					// Equality covers the same three properties as the hash, so keys that differ
					// in any of them get separate cached states.
					return
						DepthBufferEnable		== other.DepthBufferEnable			&&
						DepthBufferFunction		== other.DepthBufferFunction		&&
						DepthBufferWriteEnable	== other.DepthBufferWriteEnable;
				}
				return false;
			}
		}
	}
}
