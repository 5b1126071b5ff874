using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Fusion.Interop;
using Blend = Fusion.Interop.Blend;
using ClearOptions = Fusion.Interop.ClearOptions;

namespace Fusion
{
	/// <summary>
	/// The graphics device that the native engine draws through, over XNA's device. Its GL calls
	/// work only on the thread that made the device.
	/// </summary>
	public class GraphicsDeviceProxy : IGraphicsDevice
	{
		/// <summary>
		/// The least room that a circular buffer is made with.
		/// </summary>
		const int CircularBufferSize = 4096;

		public readonly GraphicsDevice Device;
		internal readonly BlendStateProxy BlendState = new BlendStateProxy();
		internal readonly RasterizerStateProxy RasterizerState = new RasterizerStateProxy();
		internal readonly DepthStencilStateProxy DepthStencilState = new DepthStencilStateProxy();
		internal EffectProxy CurrentEffect;

		readonly Dictionary<VertexDeclaration, CircularDynamicVertexBuffer> vertexBuffers = new Dictionary<VertexDeclaration, CircularDynamicVertexBuffer>();
		CircularDynamicIndexBuffer indexBuffer;

		public GraphicsDeviceProxy(GraphicsDevice device)
		{
			Device = device;
		}

		public int Width
		{
			get { return Device.PresentationParameters.BackBufferWidth; }
		}

		public int Height
		{
			get { return Device.PresentationParameters.BackBufferHeight; }
		}

		public XnaSurfaceFormat Format
		{
			get { return (XnaSurfaceFormat)Device.PresentationParameters.BackBufferFormat; }
		}

		public IBlendState GetBlendState()
		{
			return BlendState;
		}

		public IRasterizerState GetRasterizerState()
		{
			return RasterizerState;
		}

		public IDepthStencilState GetDepthStencilState()
		{
			return DepthStencilState;
		}

		/// <summary>
		/// Puts the cached XNA states that match the current settings on the device.
		/// </summary>
		public void FlushState()
		{
			Device.BlendState = BlendState.BlendState;
			Device.RasterizerState = RasterizerState.RasterizerState;
			Device.DepthStencilState = DepthStencilState.DepthStencilState;
		}

		public IPrimitive AllocatePrimitive(IVertexFormat argFormat, PrimType argPrimType, int argVertices, int argIndices)
		{
			return new PrimitiveProxy(this, argFormat, argPrimType, argVertices, argIndices);
		}

		internal CircularDynamicVertexBuffer VertexBufferFor(VertexDeclaration declaration, int vertexCount)
		{
			CircularDynamicVertexBuffer buffer;
			if (!vertexBuffers.TryGetValue(declaration, out buffer) || buffer.Buffer.VertexCount < vertexCount)
			{
				buffer = vertexBuffers[declaration] = new CircularDynamicVertexBuffer(Device, declaration, Math.Max(vertexCount, CircularBufferSize));
			}
			return buffer;
		}

		internal CircularDynamicIndexBuffer IndexBufferFor(int indexCount)
		{
			if (indexBuffer == null || indexBuffer.Buffer.IndexCount < indexCount)
			{
				indexBuffer = new CircularDynamicIndexBuffer(Device, Math.Max(indexCount, CircularBufferSize));
			}
			return indexBuffer;
		}

		/// <summary>
		/// The bits per pixel follow from the format, so they are not needed here.
		/// </summary>
		public ITexture2D CreateTexture(int argWidth, int argHeight, sbyte argMipMap, XnaSurfaceFormat argFormat, int argBitsPerPixel)
		{
			return new Texture2DProxy(new Texture2D(Device, argWidth, argHeight, argMipMap != 0, (SurfaceFormat)argFormat));
		}

		public ITexture2D CreateRenderTarget(int argWidth, int argHeight, sbyte argMipMap, XnaSurfaceFormat argFormat)
		{
			return new Texture2DProxy(new RenderTarget2D(Device, argWidth, argHeight, argMipMap != 0, (SurfaceFormat)argFormat, Device.PresentationParameters.DepthStencilFormat));
		}

		/// <summary>
		/// Null draws to the back buffer again.
		/// </summary>
		public void SetRenderTarget(ITexture2D argTarget)
		{
			Device.SetRenderTarget(argTarget == null ? null : (RenderTarget2D)((Texture2DProxy)argTarget).Texture);
		}

		/// <summary>
		/// The effects are XNA's own, so the name picks nothing here.
		/// </summary>
		public IEffect LoadShader(string argName, ShaderOptions argOptions, Blend argBlendSrc, Blend argBlendDst)
		{
			return new EffectProxy(this, argOptions, argBlendSrc, argBlendDst);
		}

		public void DebugPrint(string argLine)
		{
			Console.WriteLine(argLine);
		}

		public XRect ScissorRect
		{
			get { return Convert.Apply(Device.ScissorRectangle); }
			set { Device.ScissorRectangle = Convert.Apply(ref value); }
		}

		public XRect Viewport
		{
			get { return Convert.Apply(Device.Viewport.Bounds); }
			set { Device.Viewport = new Viewport(Convert.Apply(ref value)); }
		}

		public void Clear(ClearOptions argOptions, XVector4 argColor, float argDepth, int argStencil)
		{
			Device.Clear((Microsoft.Xna.Framework.Graphics.ClearOptions)argOptions, Convert.Apply(ref argColor), argDepth, argStencil);
		}

		/// <summary>
		/// A new texture that holds what the back buffer shows.
		/// </summary>
		public ITexture2D Capture()
		{
			Color[] pixels = new Color[Width * Height];
			Device.GetBackBufferData(pixels);
			Texture2D texture = new Texture2D(Device, Width, Height);
			texture.SetData(pixels);
			return new Texture2DProxy(texture);
		}
	}
}
