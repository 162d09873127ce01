// Stand-in for the Oculus SDK's OVRDevice (third-party VR device access): no headset is ever attached.
public static class OVRDevice
{
	public static int SensorCount
	{
		get { return 0; }
	}

	// With no sensor there is no tracked orientation to reset.
	public static void ResetOrientation(int sensor)
	{
	}
}
