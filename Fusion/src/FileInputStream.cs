using System;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Phone.InteropServices;
using Fusion.Interop;

namespace Fusion
{
	/// <summary>
	/// Reads a file of this app's isolated storage; Close and Dispose can safely be called more
	/// than once.
	/// </summary>
	class FileInputStream : IFileInputStream, IDisposable
	{
		public FileInputStream(string path)
		{
			m_file = IsolatedStorageFile.GetUserStoreForApplication();
			try
			{
				m_stream = m_file.OpenFile(path, FileMode.Open, FileAccess.Read);
			}
			catch
			{
				m_file.Dispose();
				throw;
			}
		}

		public void Dispose()
		{
			this.Close();
		}

		public void Close()
		{
			if (m_stream != null)
			{
				m_stream.Dispose();
			}

			if (m_file != null)
			{
				m_file.Dispose();
			}

			m_stream = null;
			m_file = null;
		}

		/// <summary>
		/// Copies up to argSize bytes into the caller's memory at the pointer; returns the count
		/// read.
		/// </summary>
		public int Read(IntPtr argData, int argSize)
		{
			if (m_stream == null)
			{
				throw new ArgumentException("File not open!");
			}

			byte[] data = new byte[argSize];
			int count = m_stream.Read(data, 0, argSize);
			Marshal.Copy(data, 0, argData, count);
			return count;
		}

		/// <summary>
		/// Skips up to argCount bytes; returns the count skipped.
		/// </summary>
		public int Skip(int argCount)
		{
			int count = Math.Min(argCount, Available());
			m_stream.Seek(count, SeekOrigin.Current);
			return count;
		}

		/// <summary>
		/// Returns 1 on success and 0 when the position would fall outside the file.
		/// </summary>
		public sbyte Seek(int argCount, XSeekMode argSeekMode)
		{
			long origin = argSeekMode == XSeekMode.Set ? 0 : argSeekMode == XSeekMode.Cur ? m_stream.Position : m_stream.Length;
			if (origin + argCount < 0 || origin + argCount > m_stream.Length)
			{
				return 0;
			}
			m_stream.Position = origin + argCount;
			return 1;
		}

		public int Available()
		{
			return (int)(m_stream.Length - m_stream.Position);
		}

		private IsolatedStorageFile m_file;
		private IsolatedStorageFileStream m_stream;
	}
}
