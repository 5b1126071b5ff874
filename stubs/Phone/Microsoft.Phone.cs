// Stand-in for the parts of the phone SDK (Microsoft.Phone) that Fusion calls: native module
// registration, pinning and copying, device facts, the browser and marketplace tasks, and the
// licence. It is not the SDK; the phone's own versions run on the phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.Phone.InteropServices
{
	public static class ComBridge
	{
		static readonly HashSet<Guid> registered = new HashSet<Guid>();

		/// <summary>
		/// Registers the class that the module beside the program serves; 0 on success, else an
		/// HRESULT.
		/// </summary>
		public static UInt32 RegisterComDll(string dllFileName, Guid clsid)
		{
			if (string.IsNullOrEmpty(dllFileName))
			{
				return 0x80070057;
			}
			if (!File.Exists(Path.Combine(AppContext.BaseDirectory, dllFileName)))
			{
				return 0x8007007e;
			}
			lock (registered)
			{
				registered.Add(clsid);
			}
			return 0;
		}

		public static bool IsRegistered(Guid clsid)
		{
			lock (registered)
			{
				return registered.Contains(clsid);
			}
		}
	}

	public struct GCHandle
	{
		System.Runtime.InteropServices.GCHandle handle;

		public static GCHandle Alloc(object value, System.Runtime.InteropServices.GCHandleType type)
		{
			return new GCHandle { handle = System.Runtime.InteropServices.GCHandle.Alloc(value, type) };
		}

		public IntPtr AddrOfPinnedObject()
		{
			return handle.AddrOfPinnedObject();
		}

		public void Free()
		{
			handle.Free();
		}
	}

	public static class Marshal
	{
		public static int SizeOf(Type t)
		{
			return System.Runtime.InteropServices.Marshal.SizeOf(t);
		}

		public static void Copy(IntPtr source, byte[] destination, int startIndex, int length)
		{
			System.Runtime.InteropServices.Marshal.Copy(source, destination, startIndex, length);
		}

		public static void Copy(byte[] source, int startIndex, IntPtr destination, int length)
		{
			System.Runtime.InteropServices.Marshal.Copy(source, startIndex, destination, length);
		}
	}
}

namespace Microsoft.Phone.Info
{
	public static class DeviceStatus
	{
		public static string DeviceManufacturer
		{
			get { return ReadFirstLine("/sys/class/dmi/id/sys_vendor", Environment.OSVersion.Platform.ToString()); }
		}

		public static string DeviceName
		{
			get { return ReadFirstLine("/sys/class/dmi/id/product_name", Environment.MachineName); }
		}

		internal static string ReadFirstLine(string path, string fallback)
		{
			return File.Exists(path) ? File.ReadAllLines(path)[0].Trim() : fallback;
		}
	}

	public static class DeviceExtendedProperties
	{
		/// <summary>
		/// "DeviceUniqueId" is 20 bytes, as on the phone, derived from this machine's id.
		/// </summary>
		public static object GetValue(string propertyName)
		{
			if (propertyName != "DeviceUniqueId")
			{
				throw new ArgumentOutOfRangeException(propertyName);
			}
			string machineId = DeviceStatus.ReadFirstLine("/etc/machine-id", Environment.MachineName);
			return SHA1.HashData(Encoding.UTF8.GetBytes(machineId));
		}
	}
}

namespace Microsoft.Phone.Tasks
{
	/// <summary>
	/// Prints the address that the phone's browser would open.
	/// </summary>
	public class WebBrowserTask
	{
		public Uri Uri { get; set; }

		public void Show()
		{
			Console.WriteLine("WebBrowserTask: open " + Uri);
		}
	}

	/// <summary>
	/// Prints that the phone would open this app's marketplace page.
	/// </summary>
	public class MarketplaceDetailTask
	{
		public void Show()
		{
			Console.WriteLine("MarketplaceDetailTask: open this app's marketplace page");
		}
	}
}

namespace Microsoft.Phone.Marketplace
{
	/// <summary>
	/// No licence can be bought here: the app always runs as a trial.
	/// </summary>
	public class LicenseInformation
	{
		public bool IsTrial()
		{
			return true;
		}
	}
}
