// Stand-in for the Oculus SDK's OVRCrosshair (third-party VR crosshair helper): a plain object the camera script keeps.
public class OVRCrosshair
{
}
