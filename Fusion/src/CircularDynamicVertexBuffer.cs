using Microsoft.Xna.Framework.Graphics;

namespace Fusion
{
	/// <summary>
	/// One dynamic vertex buffer written round: each upload goes after the last one, and when it
	/// doesn't fit, writing starts again at 0 and discards the buffer.
	/// </summary>
	public class CircularDynamicVertexBuffer
	{
		/// <summary>
		/// Discards since Game.Update last reset it.
		/// </summary>
		public static int DiscardCounter;

		public readonly DynamicVertexBuffer Buffer;

		/// <summary>
		/// The first vertex of the last upload.
		/// </summary>
		public int Offset;

		int next;

		public CircularDynamicVertexBuffer(GraphicsDevice device, VertexDeclaration declaration, int vertexCount)
		{
			Buffer = new DynamicVertexBuffer(device, declaration, vertexCount, BufferUsage.WriteOnly);
		}

		public void SetData<T>(T[] data, int length) where T : struct
		{
			int stride = Buffer.VertexDeclaration.VertexStride;
			SetDataOptions hint = Place(ref next, length, Buffer.VertexCount, ref DiscardCounter);
			Buffer.SetData(next * stride, data, 0, length, stride, hint);
			Offset = next;
			next += length;
		}

		/// <summary>
		/// Starts again at 0 and counts a discard when length elements don't fit after next.
		/// </summary>
		internal static SetDataOptions Place(ref int next, int length, int capacity, ref int discardCounter)
		{
			if (next + length <= capacity)
			{
				return SetDataOptions.NoOverwrite;
			}
			next = 0;
			discardCounter++;
			return SetDataOptions.Discard;
		}
	}

	/// <summary>
	/// The index buffer twin of CircularDynamicVertexBuffer, for 16-bit indices.
	/// </summary>
	public class CircularDynamicIndexBuffer
	{
		public static int DiscardCounter;

		public readonly DynamicIndexBuffer Buffer;

		/// <summary>
		/// The first index of the last upload.
		/// </summary>
		public int Offset;

		int next;

		public CircularDynamicIndexBuffer(GraphicsDevice device, int indexCount)
		{
			Buffer = new DynamicIndexBuffer(device, IndexElementSize.SixteenBits, indexCount, BufferUsage.WriteOnly);
		}

		public void SetData(short[] data, int length)
		{
			SetDataOptions hint = CircularDynamicVertexBuffer.Place(ref next, length, Buffer.IndexCount, ref DiscardCounter);
			Buffer.SetData(next * sizeof(short), data, 0, length, hint);
			Offset = next;
			next += length;
		}
	}
}
