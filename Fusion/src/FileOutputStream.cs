/*
 * Writes native memory to a newly created file in the application's isolated store until Close or
 * Dispose releases the stream and the store.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Phone.InteropServices;
using Fusion.Interop;

namespace Fusion
{
	class FileOutputStream : IFileOutputStream, IDisposable
	{
		public FileOutputStream(string path)
		{
			m_file = IsolatedStorageFile.GetUserStoreForApplication();
			try
			{
				m_stream = m_file.CreateFile(path);
			}
			catch
			{
				// Releases the store before rethrowing, because the constructor has failed and
				// nothing else would dispose it.
				m_file.Dispose();
				throw;
			}

			if (m_stream == null)
			{
				throw new ArgumentException(string.Format("Cannot open file {0}", path));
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

			// Clearing both fields makes a second Close do nothing and makes any later Write
			// throw.
			m_stream = null;
			m_file = null;
		}

		public int Write(IntPtr argData, int argSize)
		{
			if (m_stream == null)
			{
				throw new ArgumentException("File not open!");
			}

			// Copies argSize bytes out of native memory into a managed array before writing, so
			// the return value equals argSize.
			byte[] data = new byte[argSize];
			Marshal.Copy(argData, data, 0, argSize);
			m_stream.Write(data, 0, data.Length);
			return data.Length;
		}

		private IsolatedStorageFile m_file;
		private IsolatedStorageFileStream m_stream;
	}
}
