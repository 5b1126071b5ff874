using System.IO.IsolatedStorage;
using Fusion.Interop;

namespace Fusion
{
	/// <summary>
	/// Opens files of this app's isolated storage.
	/// </summary>
	public class FileIO : IFileIO
	{
		/// <summary>
		/// Returns null when the file is not there; the hint is not needed here.
		/// </summary>
		public IFileInputStream OpenInputStream(string argInputFileName, ReadModeHint argHint)
		{
			using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
			{
				if (!isoFile.FileExists(argInputFileName))
				{
					return null;
				}
			}
			return new FileInputStream(argInputFileName);
		}

		public IFileOutputStream OpenOutputStream(string argOutputFileName)
		{
			return new FileOutputStream(argOutputFileName);
		}
	}
}
