using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Phone.InteropServices;
using GCHandle = Microsoft.Phone.InteropServices.GCHandle;

namespace Fusion
{
	/// <summary>
	/// Untyped base so callers can pin, read and upload a buffer without knowing its element type.
	/// </summary>
	public abstract class IBuffer
	{
		protected abstract Array getData();

		public Array Data
		{
			get
			{
				return getData();
			}
		}

		public abstract Boolean	IsLocked	{ get; }
		public abstract IntPtr	Pointer		{ get; }
		public abstract void	Lock();
		public abstract void	Unlock();
		public abstract int		Stride		{ get; }
		public abstract void	SetData(Microsoft.Xna.Framework.Graphics.DynamicVertexBuffer dynamicVertexBuffer, int offset, Microsoft.Xna.Framework.Graphics.SetDataOptions hint, int vertexBegin, int vertexEnd);
		public abstract void	SetData(Fusion.CircularDynamicVertexBuffer dynamicVertexBuffer);
	}

	/// <summary>
	/// Managed array that native code can reach through Pointer while at least one Lock is held.
	/// </summary>
	public class Buffer<T> : IBuffer where T : struct
	{
		public readonly Int32 Length;


		public override Boolean IsLocked
		{
			get
			{
				return locked != 0;
			}
		}

		public T[] Data
		{
			get
			{
				return data;
			}
		}

		/// <summary>
		/// Valid only while locked; with no handle the cast throws.
		/// </summary>
		public override IntPtr Pointer
		{
			get
			{
				// ensure pinned handle is cached and not collected by another thread
				Thread.MemoryBarrier();
				return ((GCHandle)handle).AddrOfPinnedObject();
			}
		}

		public override int Stride
		{
			get
			{
				return stride_;
			}
		}

		/// <summary>
		/// Byte size of one element, used as the vertex stride.
		/// </summary>
		readonly Int32 stride_ = Microsoft.Phone.InteropServices.Marshal.SizeOf(typeof(T));


		public override void SetData(Microsoft.Xna.Framework.Graphics.DynamicVertexBuffer dynamicVertexBuffer, int offset, Microsoft.Xna.Framework.Graphics.SetDataOptions hint, int vertexBegin, int vertexEnd)
		{
			// Uploads elements vertexBegin up to, but not including, vertexEnd.
			dynamicVertexBuffer.SetData(offset, data, vertexBegin, vertexEnd - vertexBegin, stride_, hint);
		}

		public override void SetData(Fusion.CircularDynamicVertexBuffer dynamicVertexBuffer)
		{
			dynamicVertexBuffer.SetData(data, Length);
		}

		public Buffer(Int32 length)
		{
			Length	= length;
			data	= new T[length];
			locked	= 0;
		}

		protected override Array getData()
		{
			return data;
		}

		/// <summary>
		/// Lock calls nest: the counter counts them and only one pinning handle is ever kept. Lock
		/// and Unlock hold the array's monitor, so the count and the handle change together.
		/// </summary>
		public override void Lock()
		{
			lock (data)
			{
				int lockCount = Interlocked.Increment(ref locked);
				if (lockCount == 1) // just locked
				{
					GCHandle newHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
					// Only the first handle stored wins; a handle that loses the race is freed at once
					// so no array stays pinned twice.
					if (Interlocked.CompareExchange(ref handle, newHandle, null) != null)
					{
						newHandle.Free(); // another thread has pinned it while we attempted to assign handle
					}
				}
				else // SMP correctness - first-to-cache-wins
				{
					// A later locker uses the handle that the first stored, and pins only if none is there.
					Thread.MemoryBarrier(); // ensure not stale 
					if (handle != null) // someone else cached handle
					{
						// just use the current handle, without pinning yet another object
					}
					else
					{
						GCHandle newHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
						if (Interlocked.CompareExchange(ref handle, newHandle, null) != null)
						{
							newHandle.Free(); // another thread has pinned it while we attempted to assign handle
						}
					}
				}
			}
		}

		/// <summary>
		/// Each Unlock must match one Lock; the handle is freed only when the count drops back to
		/// zero.
		/// </summary>
		public override void	Unlock()
		{
			lock (data)
			{
				// avoid torn handle value
				object currentHandle = handle;
				Thread.MemoryBarrier();

				int lockCount = Interlocked.Decrement(ref locked);
				if (lockCount == 0) // just unlocked
				{
					// Clears the handle only if it is still the one read above, so a handle stored by
					// a newer Lock is not freed.
					if (Interlocked.CompareExchange(ref handle, null, currentHandle) != currentHandle)
					{
						return; // someone snuck in a rewrote the handle
					}

					((GCHandle)currentHandle).Free();
				}
			}
		}

		T[]				data;
		object			handle;
		Int32			locked;
	}
}
