using System;
using Microsoft.Xna.Framework.Graphics;
using Fusion.Interop;

namespace Fusion
{
	/// <summary>
	/// A texture or render target that the native side fills through a locked memory buffer.
	/// </summary>
	public class Texture2DProxy : ITexture2D
	{
		public readonly Texture2D Texture;
		Buffer<byte> buffer;

		public Texture2DProxy(Texture2D texture)
		{
			Texture = texture;
		}

		/// <summary>
		/// Fills a pinned buffer of argSize bytes with the pixels of the rect.
		/// </summary>
		public void Lock(int argSize, XRect argRect)
		{
			buffer = new Buffer<byte>(argSize);
			Texture.GetData(0, Convert.Apply(ref argRect), buffer.Data, 0, argSize);
			buffer.Lock();
		}

		public IntPtr GetMemoryBuffer()
		{
			return buffer.Pointer;
		}

		public void BlitMemoryBuffer(XRect argRect, int argMiplevel)
		{
			Texture.SetData(argMiplevel, Convert.Apply(ref argRect), buffer.Data, 0, buffer.Length);
		}

		public void Unlock()
		{
			buffer.Unlock();
		}

		public int Width
		{
			get { return Texture.Width; }
		}

		public int Height
		{
			get { return Texture.Height; }
		}

		public XnaSurfaceFormat Format
		{
			get { return (XnaSurfaceFormat)Texture.Format; }
		}
	}
}
