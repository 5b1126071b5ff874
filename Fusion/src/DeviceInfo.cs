/*
 * Reports the platform name, OS version, manufacturer, model name and device id as strings, read
 * from the runtime and the phone's device status.
 */
using System;
using Microsoft.Phone.Info;
using Fusion.Interop;

namespace Fusion
{
	public class DeviceInfo : IDeviceInfo
	{
		public string getOSName()
		{
			return Environment.OSVersion.Platform.ToString();
		}

		public string getOSVersion()
		{
			return Environment.OSVersion.Version.ToString();
		}

		public string getManufacturer()
		{
			return DeviceStatus.DeviceManufacturer;
		}

		public string getModel()
		{
			return DeviceStatus.DeviceName;
		}

		/// <summary>
		/// The id is read as a byte array, and each byte becomes two hex digits.
		/// </summary>
		public string getUniqueId()
		{
			// Returns the device id's bytes as hex text.
			return System.Convert.ToHexString((byte[])Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceUniqueId"));
		}
	}
}
