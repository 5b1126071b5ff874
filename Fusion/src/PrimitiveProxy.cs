/*
 * Keeps a primitive's vertices in the one XNA vertex type that covers its format, and its indices
 * as shorts, in buffers that the native side locks and writes through raw pointers. GetVertexPtr
 * finds each field by matching its usage in that type's declaration. Render builds an index order
 * for the asked range, turns fans and sprites into triangle lists, uploads the vertices and that
 * order into the device proxy's shared circular buffers, and draws with the current effect. An
 * effect's Apply must therefore come before Render.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Fusion.Interop;

namespace Fusion
{
	/// <summary>
	/// Vertices and indices that the native side writes through pointers, kept in XNA's vertex type
	/// for the data that its format has.
	/// </summary>
	public class PrimitiveProxy : IPrimitive
	{
		/// <summary>
		/// Any kind missing from this map gets offset -1 from OffsetOf, and so a zero pointer.
		/// </summary>
		static readonly Dictionary<VertexDataType, VertexElementUsage> usages = new Dictionary<VertexDataType, VertexElementUsage>
		{
			{ VertexDataType.DT_POSITION,	VertexElementUsage.Position },
			{ VertexDataType.DT_NORMAL,		VertexElementUsage.Normal },
			{ VertexDataType.DT_DIFFUSE,	VertexElementUsage.Color },
			{ VertexDataType.DT_TEX0,		VertexElementUsage.TextureCoordinate },
		};

		// XNA has no fans or sprites: both are drawn as triangle lists.
		static readonly PrimitiveType[] primitiveTypes =
		{
			PrimitiveType.PointList, PrimitiveType.LineList, PrimitiveType.LineStrip, PrimitiveType.TriangleList,
			PrimitiveType.TriangleStrip, PrimitiveType.TriangleList, PrimitiveType.TriangleList,
		};

		readonly GraphicsDeviceProxy proxy;
		readonly IVertexFormat format;
		readonly PrimType primType;
		readonly VertexDeclaration declaration;
		IBuffer vertices;
		Buffer<short> indices;

		public PrimitiveProxy(GraphicsDeviceProxy proxy, IVertexFormat format, PrimType primType, int vertexCount, int indexCount)
		{
			this.proxy = proxy;
			this.format = format;
			this.primType = primType;

			bool color = format.HasData(VertexDataType.DT_DIFFUSE) != 0;
			bool texture = format.HasData(VertexDataType.DT_TEX0) != 0;
			// Normals take precedence: their vertex type has no colour element, so a format with
			// both normals and colour loses its colour.
			if (format.HasData(VertexDataType.DT_NORMAL) != 0)
			{
				vertices = new Buffer<VertexPositionNormalTexture>(vertexCount);
			}
			else if (color && texture)
			{
				vertices = new Buffer<VertexPositionColorTexture>(vertexCount);
			}
			else if (color)
			{
				vertices = new Buffer<VertexPositionColor>(vertexCount);
			}
			else if (texture)
			{
				vertices = new Buffer<VertexPositionTexture>(vertexCount);
			}
			else
			{
				vertices = new Buffer<VertexPosition>(vertexCount);
			}
			// The type is chosen at run time, so its declaration is read from a default instance
			// of the array's element type.
			declaration = ((IVertexType)Activator.CreateInstance(vertices.Data.GetType().GetElementType())).VertexDeclaration;
			// With no indices, Render draws the vertices in their own order.
			indices = indexCount > 0 ? new Buffer<short>(indexCount) : null;
		}

		public IVertexFormat Format
		{
			get { return format; }
		}

		public int Vertices
		{
			get { return vertices.Data.Length; }
		}

		public int Indices
		{
			get { return indices == null ? 0 : indices.Length; }
		}

		public void Lock()
		{
			vertices.Lock();
			if (indices != null)
			{
				indices.Lock();
			}
		}

		public void Unlock()
		{
			vertices.Unlock();
			if (indices != null)
			{
				indices.Unlock();
			}
		}

		/// <summary>
		/// The address of that data in vertex 0, or zero when the vertex has none; valid while locked.
		/// </summary>
		public IntPtr GetVertexPtr(VertexDataType argType, out int pitch)
		{
			// The pitch is the whole vertex stride, so vertex i's field sits at the pointer plus i
			// times pitch.
			pitch = vertices.Stride;
			int offset = OffsetOf(argType);
			return offset < 0 ? IntPtr.Zero : vertices.Pointer + offset;
		}

		int OffsetOf(VertexDataType type)
		{
			VertexElementUsage usage;
			if (usages.TryGetValue(type, out usage))
			{
				foreach (VertexElement element in declaration.GetVertexElements())
				{
					if (element.VertexElementUsage == usage)
					{
						return element.Offset;
					}
				}
			}
			return -1;
		}

		public IntPtr GetIndexPtr(out int indexsize)
		{
			indexsize = sizeof(short);
			return indices == null ? IntPtr.Zero : indices.Pointer;
		}

		/// <summary>
		/// Draws elements argVertexBegin up to, but not including, argVertexEnd, in index order when
		/// there are indices, with the current effect.
		/// </summary>
		public void Render(int argVertexBegin, int argVertexEnd)
		{
			// Example: Render(2, 6) without indices gives the order 2, 3, 4, 5.
			short[] order = new short[argVertexEnd - argVertexBegin];
			for (int i = 0; i < order.Length; i++)
			{
				order[i] = indices != null ? indices.Data[argVertexBegin + i] : (short)(argVertexBegin + i);
			}
			if (primType == PrimType.PRIM_TRIFAN || primType == PrimType.PRIM_SPRITE)
			{
				// a sprite is a fan of four vertices
				int fan = primType == PrimType.PRIM_SPRITE ? 4 : order.Length;
				List<short> list = new List<short>();
				// Example: a sprite order of 8 yields triangles (0,1,2), (0,2,3), (4,5,6),
				// (4,6,7); a fan of 5 yields 3 triangles. A partial group at the end is dropped.
				for (int first = 0; fan > 2 && first + fan <= order.Length; first += fan)
				{
					for (int i = first + 1; i + 1 < first + fan; i++)
					{
						list.AddRange(new short[] { order[first], order[i], order[i + 1] });
					}
				}
				order = list.ToArray();
			}

			PrimitiveType type = primitiveTypes[(int)primType];
			// Example: 6 indices make 4 strip triangles, or 2 list triangles.
			int count = type == PrimitiveType.PointList ? order.Length :
				type == PrimitiveType.LineList ? order.Length / 2 :
				type == PrimitiveType.LineStrip ? order.Length - 1 :
				type == PrimitiveType.TriangleList ? order.Length / 3 : order.Length - 2;
			// A range too short for a single primitive uploads and draws nothing.
			if (count <= 0)
			{
				return;
			}

			// The whole vertex array is uploaded, not just the range, so the indices keep their
			// vertex numbers; passing the upload's Offset as the base vertex makes them point into
			// this copy.
			CircularDynamicVertexBuffer vertexBuffer = proxy.VertexBufferFor(declaration, vertices.Data.Length);
			CircularDynamicIndexBuffer indexBuffer = proxy.IndexBufferFor(order.Length);
			vertices.SetData(vertexBuffer);
			indexBuffer.SetData(order, order.Length);

			GraphicsDevice device = proxy.Device;
			device.SetVertexBuffer(vertexBuffer.Buffer);
			device.Indices = indexBuffer.Buffer;
			proxy.CurrentEffect.Begin(OffsetOf(VertexDataType.DT_DIFFUSE) >= 0);
			device.DrawIndexedPrimitives(type, vertexBuffer.Offset, indexBuffer.Offset, count);
		}

		public void Deallocate()
		{
			vertices = null;
			indices = null;
		}
	}
}
