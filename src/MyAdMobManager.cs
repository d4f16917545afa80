/*
 * Declares an ad banner component whose public fields hold placement, orientation and visibility
 * settings. Its Awake destroys the GameObject it is attached to, so the object and these settings
 * last only until the end of the frame it loads in.
 */
using Prime31;

using UnityEngine;

public class MyAdMobManager : MonoBehaviour {
    public float BannerPosX;
    public float BannerPosY;
    public bool isFixed;
    public DeviceOrientation Orientation = DeviceOrientation.LandscapeRight;
    public AdMobBannerPosKind BannerPosXKind = AdMobBannerPosKind.CENTER;
    public AdMobBannerPosKind BannerPosYKind = AdMobBannerPosKind.CENTER;
    public bool isShow = true;

    private bool isSmallDevice;
    private bool isDeviceHighQuality;

	/// <summary>
	/// Static, so one value is shared by every instance. It starts false.
	/// </summary>
	public static bool isShowAD = false;

    private string adUnitId = "YOUR_AD_UNIT_ID";
    private string adUnitIdIpad = "YOUR_AD_UNIT_ID";

    private float ScreenWidth;
    private float ScreenHeight;
    private float checkFirstTime = 1.0f;

    private DeviceOrientation nowOrientation;

	void Awake ()
	{
		// This removes the whole GameObject, including its other components and children. Unity
		// defers the removal until the end of the current frame.
		Destroy (this.gameObject);
	}
}
