/*
 * Drives GraphicsDeviceProxy against a real XNA device, covering shared render states, primitives
 * filled through raw vertex and index pointers and drawn with a loaded shader, render targets,
 * texture upload, scissor and viewport, and clearing. Every test runs on the Gpu thread and checks
 * its result by reading pixels back as four bytes each, from a captured frame or a locked texture.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Fusion.Interop;
using Xunit;

namespace Fusion.Tests
{
	public class GraphicsDeviceTests
	{
		// The engine's side: a vertex format with the data types given.
		class Format : IVertexFormat
		{
			readonly VertexDataType[] types;
			public Format(params VertexDataType[] types) { this.types = types; }
			/// <summary>
			/// Only HasData is implemented; if the proxy asked for a data format, a size or an
			/// alignment, these throws would fail the test.
			/// </summary>
			public VertexDataFormat GetDataFormat(VertexDataType argType) { throw new NotSupportedException(); }
			public sbyte HasData(VertexDataType argType) { return (sbyte)(types.Contains(argType) ? 1 : 0); }
			public int VertexSize { get { throw new NotSupportedException(); } }
			public int Alignment { get { throw new NotSupportedException(); } }
		}

		static readonly Format PositionColor = new Format(VertexDataType.DT_POSITION, VertexDataType.DT_DIFFUSE);

		/// <summary>
		/// Locks the whole texture, copies Width * Height * 4 bytes out of its memory buffer, then
		/// unlocks; an 8 by 8 target gives 256 bytes.
		/// </summary>
		static byte[] Pixels(ITexture2D texture)
		{
			byte[] pixels = new byte[texture.Width * texture.Height * 4];
			texture.Lock(pixels.Length, new XRect { Height = texture.Height, Width = texture.Width });
			Marshal.Copy(texture.GetMemoryBuffer(), pixels, 0, pixels.Length);
			texture.Unlock();
			return pixels;
		}

		static byte[] CapturedPixel(GraphicsDeviceProxy proxy, int x, int y)
		{
			// Byte offset of pixel (x, y) in the frame: with a width of 800, pixel (5, 5) starts
			// at (5 * 800 + 5) * 4 = 16020.
			return Pixels(proxy.Capture()).Skip((y * proxy.Width + x) * 4).Take(4).ToArray();
		}

		[Fact]
		public void EqualStateSettingsShareOneXnaStateThatFlushPutsOnTheDevice()
		{
			Gpu.Run(device =>
			{
				GraphicsDeviceProxy proxy = new GraphicsDeviceProxy(device), other = new GraphicsDeviceProxy(device);
				foreach (GraphicsDeviceProxy p in new[] { proxy, other })
				{
					p.GetRasterizerState().CullMode = CullMode.CullClockwiseFace;
					p.GetBlendState().ColorDestinationBlend = Blend.One;
					p.GetDepthStencilState().DepthBufferFunction = CompareFunction.LessEqual;
				}
				Func<GraphicsDeviceProxy, object[]> flushed = p =>
				{
					p.FlushState();
					return new object[] { device.RasterizerState, device.BlendState, device.DepthStencilState };
				};
				object[] states = flushed(proxy);

				// Both proxies were set up the same way, so flushing the second must leave the
				// very same state objects on the device.
				Assert.Equal(states, flushed(other));
				object[] fresh = flushed(new GraphicsDeviceProxy(device));
				// A proxy left at its defaults must get none of the objects made for the
				// customised settings.
				Assert.DoesNotContain(fresh, states.Contains);
				// a fresh blend state is opaque
				Assert.Equal(Microsoft.Xna.Framework.Graphics.Blend.One, ((Microsoft.Xna.Framework.Graphics.BlendState)fresh[1]).ColorSourceBlend);
				Assert.Equal(Microsoft.Xna.Framework.Graphics.Blend.Zero, ((Microsoft.Xna.Framework.Graphics.BlendState)fresh[1]).ColorDestinationBlend);
				// The XNA types are written out in full because the unqualified Blend, CullMode
				// and CompareFunction used above are the interop enums.
				Assert.Equal(Microsoft.Xna.Framework.Graphics.CullMode.CullClockwiseFace, ((Microsoft.Xna.Framework.Graphics.RasterizerState)states[0]).CullMode);
				Assert.Equal(Microsoft.Xna.Framework.Graphics.Blend.One, ((Microsoft.Xna.Framework.Graphics.BlendState)states[1]).ColorDestinationBlend);
				Assert.Equal(Microsoft.Xna.Framework.Graphics.CompareFunction.LessEqual, ((Microsoft.Xna.Framework.Graphics.DepthStencilState)states[2]).DepthBufferFunction);
			});
		}

		[Fact]
		public void PrimitiveWrittenThroughPointersRendersWithTheLoadedShader()
		{
			Gpu.Run(device =>
			{
				GraphicsDeviceProxy proxy = new GraphicsDeviceProxy(device);
				proxy.Clear(ClearOptions.Target, new XVector4 { x3 = 1 }, 1, 0);

				// a fan over the right half of the screen, in pixels
				IPrimitive fan = proxy.AllocatePrimitive(PositionColor, PrimType.PRIM_TRIFAN, 4, 0);
				fan.Lock();
				// The pitch from the diffuse call overwrites this one and is used for both
				// attributes, so the test relies on the two sharing one stride.
				IntPtr position = fan.GetVertexPtr(VertexDataType.DT_POSITION, out int pitch);
				IntPtr colour = fan.GetVertexPtr(VertexDataType.DT_DIFFUSE, out pitch);
				// Corners (W/2, 0), (W, 0), (W, H) and (W/2, H) in pixels; Width / 2 is integer
				// division before it widens to float.
				float[] corners = { proxy.Width / 2, 0, proxy.Width, 0, proxy.Width, proxy.Height, proxy.Width / 2, proxy.Height };
				for (int i = 0; i < 4; i++)
				{
					Marshal.Copy(new[] { corners[2 * i], corners[2 * i + 1], 0f }, 0, position + i * pitch, 3);
					// Written little-endian, 0xFF0000FF lands in memory as the bytes FF 00 00 FF,
					// which matches the pixel read back below.
					Marshal.WriteInt32(colour + i * pitch, unchecked((int)0xFF0000FF));
				}
				fan.Unlock();

				IEffect effect = proxy.LoadShader("flat", ShaderOptions.Doublesided | ShaderOptions.NoDepth, Blend.One, Blend.Zero);
				// Maps pixels to clip space as x' = 2x/W - 1 and y' = 1 - 2y/H, so (W, H) goes to
				// (1, -1) and (0, 0) goes to (-1, 1).
				effect.Transform = new Matrix44 { M11 = 2f / proxy.Width, M22 = -2f / proxy.Height, M33 = 1, M41 = -1, M42 = 1, M44 = 1 };
				effect.Apply();
				fan.Render(0, 4);

				// (5W/8, 3H/4) lies inside the fan; (W/4, H/2) is in the left half and keeps the
				// clear colour, black with x3 as alpha.
				Assert.Equal(new byte[] { 255, 0, 0, 255 }, CapturedPixel(proxy, proxy.Width * 5 / 8, proxy.Height * 3 / 4));
				Assert.Equal(new byte[] { 0, 0, 0, 255 }, CapturedPixel(proxy, proxy.Width / 4, proxy.Height / 2));

				// the vertex buffer holds 4096: the second upload of 3000 wraps
				CircularDynamicVertexBuffer.DiscardCounter = 0;
				// The counter is static and Game.Update also resets it, hence the zeroing first;
				// the points are never locked because only their count matters.
				IPrimitive points = proxy.AllocatePrimitive(PositionColor, PrimType.PRIM_POINT, 3000, 0);
				points.Render(0, 3000);
				// The first upload ends at 3000 of the 4096 slots, so nothing has been discarded
				// yet.
				Assert.Equal(0, CircularDynamicVertexBuffer.DiscardCounter);
				points.Render(0, 3000);
				Assert.Equal(1, CircularDynamicVertexBuffer.DiscardCounter);
			});
		}

		[Fact]
		public void PrimitiveLockedFromTwoThreadsAtOnceStaysPinned()
		{
			Gpu.Run(device =>
			{
				IPrimitive primitive = new GraphicsDeviceProxy(device).AllocatePrimitive(PositionColor, PrimType.PRIM_POINT, 1, 1);
				Exception failure = null;
				// Each thread runs up to a million Lock, GetIndexPtr and Unlock rounds, and stops
				// early once either thread has recorded a failure.
				ThreadStart lockAndRead = () =>
				{
					try
					{
						for (int i = 0; i < 1000000 && failure == null; i++)
						{
							primitive.Lock();
							primitive.GetIndexPtr(out int indexSize);
							primitive.Unlock();
						}
					}
					catch (Exception e)
					{
						failure = e;
					}
				};
				Thread other = new Thread(lockAndRead);
				other.Start();
				// The Gpu thread runs the same loop, so two threads lock the one primitive at the
				// same time.
				lockAndRead();
				other.Join();
				Assert.Null(failure);
			});
		}

		[Fact]
		public void IndexedSpriteDrawsIntoARenderTargetInTheMaterialColour()
		{
			Gpu.Run(device =>
			{
				GraphicsDeviceProxy proxy = new GraphicsDeviceProxy(device);
				ITexture2D target = proxy.CreateRenderTarget(8, 8, 0, XnaSurfaceFormat.Color);
				proxy.SetRenderTarget(target);
				proxy.Clear(ClearOptions.Target, new XVector4 { x3 = 1 }, 1, 0);

				// vertex 0 is not indexed: the sprite is vertices 1 to 4, over the whole target
				IPrimitive sprite = proxy.AllocatePrimitive(new Format(VertexDataType.DT_POSITION), PrimType.PRIM_SPRITE, 5, 4);
				sprite.Lock();
				IntPtr position = sprite.GetVertexPtr(VertexDataType.DT_POSITION, out int pitch);
				// The format has no diffuse data, so asking for that pointer yields IntPtr.Zero.
				Assert.Equal(IntPtr.Zero, sprite.GetVertexPtr(VertexDataType.DT_DIFFUSE, out pitch));
				// Five x, y, z vertices; vertices 1 to 4 sit at the corners (-1, 1), (1, 1), (1,
				// -1) and (-1, -1).
				Marshal.Copy(new float[] { 0, 0, 0, -1, 1, 0, 1, 1, 0, 1, -1, 0, -1, -1, 0 }, 0, position, 15);
				Marshal.Copy(new short[] { 1, 2, 3, 4 }, 0, sprite.GetIndexPtr(out int indexSize), 4);
				sprite.Unlock();
				// indexSize was set by the GetIndexPtr call above; 2 bytes matches the shorts
				// written.
				Assert.Equal(2, indexSize);

				IEffect effect = proxy.LoadShader("tint", ShaderOptions.Doublesided | ShaderOptions.NoDepth | ShaderOptions.MaterialColor, Blend.One, Blend.Zero);
				effect.MaterialColor = new XVector4 { x2 = 1, x3 = 1 };
				effect.Apply();
				sprite.Render(0, 4);
				proxy.SetRenderTarget(null);

				// The material colour's x2 and x3 become the third and fourth bytes; Chunk(4)
				// checks all 64 pixels of the target.
				Assert.All(Pixels(target).Chunk(4), pixel => Assert.Equal(new byte[] { 0, 0, 255, 255 }, pixel));
			});
		}

		[Fact]
		public void TextureLockBlitAndLockAgainReturnsTheBytes()
		{
			Gpu.Run(device =>
			{
				// 32 is the byte size: 4 by 2 pixels at 4 bytes each.
				ITexture2D texture = new GraphicsDeviceProxy(device).CreateTexture(4, 2, 0, XnaSurfaceFormat.Color, 32);
				XRect all = new XRect { Height = 2, Width = 4 };
				byte[] written = Enumerable.Range(0, 32).Select(i => (byte)(i * 7)).ToArray();
				texture.Lock(written.Length, all);
				Marshal.Copy(written, 0, texture.GetMemoryBuffer(), written.Length);
				texture.BlitMemoryBuffer(all, 0);
				texture.Unlock();

				Assert.Equal(written, Pixels(texture));
			});
		}

		[Fact]
		public void ScissorRectAndViewportKeepEachField()
		{
			Gpu.Run(device =>
			{
				GraphicsDeviceProxy proxy = new GraphicsDeviceProxy(device);
				XRect full = proxy.Viewport;
				// All four fields differ, so a swapped or dropped field would show in the
				// comparisons.
				XRect rect = new XRect { Height = 40, Width = 30, X = 20, Y = 10 };
				proxy.ScissorRect = rect;
				proxy.Viewport = rect;
				Assert.Equal(rect, proxy.ScissorRect);
				Assert.Equal(rect, proxy.Viewport);
				// The device is shared by every test, so the full viewport is put back.
				proxy.Viewport = full;
			});
		}

		[Fact]
		public void ClearColourReadsBack()
		{
			Gpu.Run(device =>
			{
				GraphicsDeviceProxy proxy = new GraphicsDeviceProxy(device);
				proxy.Clear(ClearOptions.Target, new XVector4 { x1 = 1, x3 = 1 }, 1, 0);
				// x1 comes back as the second byte and x3 as the fourth.
				Assert.Equal(new byte[] { 0, 255, 0, 255 }, CapturedPixel(proxy, 5, 5));
			});
		}
	}
}
