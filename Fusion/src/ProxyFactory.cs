using System;
using Fusion.Interop;

namespace Fusion
{
	/// <summary>
	/// Makes the proxy whose interface has the GUID that the native side asks for, or null.
	/// </summary>
	public class ProxyFactory : IProxyFactory
	{
		public object CreateProxy(GUID argClassID)
		{
			Guid id = new Guid((int)argClassID.Data1, (short)argClassID.Data2, (short)argClassID.Data3, argClassID.Data4);

			if (id == typeof(IAudioDevice).GUID)	return new AudioDevice();
			if (id == typeof(IFileIO).GUID)			return new FileIO();
			if (id == typeof(IFlurry).GUID)			return new Flurry();
			if (id == typeof(ILauncher).GUID)		return new LauncherProxy();
			if (id == typeof(IDeviceInfo).GUID)		return new DeviceInfo();
			if (id == typeof(IMarketplace).GUID)	return new Marketplace();
			return null;
		}
	}
}
