using System;

/// <summary>
/// The device class, sorted from the device's benchmark, that the scenes read to choose their quality.
/// </summary>
public static class GlobalSetting
{
	public enum E_DEVICE_CLASS
	{
		E_LowEnd_Device,
		E_MidEnd_Device,
	}

	public static class DeviceClass
	{
		public const E_DEVICE_CLASS ANDROID_LOW = E_DEVICE_CLASS.E_LowEnd_Device;
	}

	public static E_DEVICE_CLASS m_DeviceClass;

	public static void InitDeviceSupport(int benchAvgFps)
	{
		throw new NotImplementedException();
	}

	public static void OnBeginLoading()
	{
		throw new NotImplementedException();
	}

	public static void OnRestart()
	{
		throw new NotImplementedException();
	}
}
