using UnityEngine;

/// <summary>
/// The device class, sorted from the device's benchmark, that the scenes read to choose their quality.
/// </summary>
public static class GlobalSetting
{
	// Benchmark frames per second below which a device is low end, and below which it is mid end.
	const int k_lowEndFps = 20;
	const int k_midEndFps = 40;

	public enum E_DEVICE_CLASS
	{
		E_LowEnd_Device,
		E_MidEnd_Device,
		E_HighEnd_Device,
	}

	public static class DeviceClass
	{
		public const E_DEVICE_CLASS ANDROID_LOW = E_DEVICE_CLASS.E_LowEnd_Device;
	}

	public static E_DEVICE_CLASS m_DeviceClass;

	public static void InitDeviceSupport(int benchAvgFps)
	{
		if (benchAvgFps < k_lowEndFps)
			m_DeviceClass = E_DEVICE_CLASS.E_LowEnd_Device;
		else if (benchAvgFps < k_midEndFps)
			m_DeviceClass = E_DEVICE_CLASS.E_MidEnd_Device;
		else
			m_DeviceClass = E_DEVICE_CLASS.E_HighEnd_Device;
		Debug.Log("Device class: " + m_DeviceClass + " (" + benchAvgFps + " fps)");
	}

	/// <summary>
	/// A low-end device frees the assets that nothing uses before each level load.
	/// </summary>
	public static void OnBeginLoading()
	{
		if (m_DeviceClass == E_DEVICE_CLASS.E_LowEnd_Device)
			Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// A restart forgets the device class until the Lua layer sends its benchmark again.
	/// </summary>
	public static void OnRestart()
	{
		m_DeviceClass = E_DEVICE_CLASS.E_LowEnd_Device;
	}
}
