/*
 * Wraps one XNA effect picked at construction: AlphaTestEffect when Masked, otherwise BasicEffect
 * with texturing and default lighting as the options ask. The native side sets transform, texture
 * and colour through the setters, and Apply then only records this effect as the device proxy's
 * current one. States and shader reach the device later, when a primitive's Render calls Begin
 * just before drawing. Blend comes from this effect's own state, built from the source and
 * destination given at load; rasterizer and depth come from the proxy's shared settings unless the
 * options override them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Fusion.Interop;
using Blend = Fusion.Interop.Blend;
using CullMode = Fusion.Interop.CullMode;

namespace Fusion
{
	/// <summary>
	/// A loaded shader: XNA's BasicEffect, or AlphaTestEffect when Masked, set up as its
	/// ShaderOptions ask.
	/// </summary>
	public class EffectProxy : IEffect
	{
		readonly GraphicsDeviceProxy proxy;
		readonly ShaderOptions options;
		readonly Effect effect;
		readonly BlendStateProxy blend = new BlendStateProxy();

		public EffectProxy(GraphicsDeviceProxy proxy, ShaderOptions options, Blend src, Blend dst)
		{
			this.proxy = proxy;
			this.options = options;
			blend.AlphaSourceBlend = src;
			blend.AlphaDestinationBlend = dst;

			if (Has(ShaderOptions.Masked))
			{
				effect = new AlphaTestEffect(proxy.Device);
			}
			else
			{
				BasicEffect basic = new BasicEffect(proxy.Device) { TextureEnabled = Has(ShaderOptions.Texture) };
				if (Has(ShaderOptions.Lighting))
				{
					basic.EnableDefaultLighting();
				}
				effect = basic;
			}
		}

		bool Has(ShaderOptions option)
		{
			return (options & option) != 0;
		}

		public Matrix44 Transform
		{
			// Both effect kinds implement IEffectMatrices, so this cast holds for either; only
			// World is set, and view and projection stay as the effect holds them.
			set { ((IEffectMatrices)effect).World = Convert.Apply(ref value); }
		}

		public ITexture2D Texture
		{
			set
			{
				// Only a Texture2DProxy can be given here, since the value is cast to it.
				Texture2D texture = value == null ? null : ((Texture2DProxy)value).Texture;
				if (effect is BasicEffect basic)
				{
					basic.Texture = texture;
				}
				else
				{
					((AlphaTestEffect)effect).Texture = texture;
				}
			}
		}

		/// <summary>
		/// Taken only when the shader was loaded with MaterialColor.
		/// </summary>
		public XVector4 MaterialColor
		{
			set
			{
				if (!Has(ShaderOptions.MaterialColor))
				{
					return;
				}
				Vector4 colour = Convert.Apply(ref value);
				if (effect is BasicEffect basic)
				{
					basic.DiffuseColor = new Vector3(colour.X, colour.Y, colour.Z);
					basic.Alpha = colour.W;
				}
				else
				{
					((AlphaTestEffect)effect).DiffuseColor = new Vector3(colour.X, colour.Y, colour.Z);
					((AlphaTestEffect)effect).Alpha = colour.W;
				}
			}
		}

		public void Apply()
		{
			proxy.CurrentEffect = this;
		}

		/// <summary>
		/// Puts the effect's states over the flushed ones and readies it for a draw.
		/// </summary>
		internal void Begin(bool vertexColor)
		{
			GraphicsDevice device = proxy.Device;
			RasterizerStateProxy rasterizer = proxy.RasterizerState;
			if (Has(ShaderOptions.Doublesided))
			{
				// A new rasterizer proxy turns culling off while keeping the shared depth bias and
				// scissor setting; the shared proxy itself is left unchanged.
				rasterizer = new RasterizerStateProxy { CullMode = CullMode.None, DepthBias = rasterizer.DepthBias, ScissorTestEnable = rasterizer.ScissorTestEnable };
			}
			device.BlendState = blend.BlendState;
			device.RasterizerState = rasterizer.RasterizerState;
			// NoDepth swaps in DepthStencilState.None, so depth is neither tested nor written.
			device.DepthStencilState = Has(ShaderOptions.NoDepth) ? DepthStencilState.None : proxy.DepthStencilState.DepthStencilState;

			if (effect is BasicEffect basic)
			{
				// Render passes whether the primitive's declaration has a colour element.
				basic.VertexColorEnabled = vertexColor;
			}
			else
			{
				((AlphaTestEffect)effect).VertexColorEnabled = vertexColor;
			}
			// The pass is applied last so that it picks up VertexColorEnabled and the other values
			// set before it.
			effect.CurrentTechnique.Passes[0].Apply();
		}
	}
}
