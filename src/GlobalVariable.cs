/*
 * Holds static settings shared by other code: ad and network identifiers, a readiness flag, and a
 * countdown length of 90.
 */
using UnityEngine;

public class GlobalVariable
{
    public static bool isReady;

    public static string visionApplovin = "";
    // module setting show id
    public static string banner_Id = "YOUR_BANNER_AD_UNIT_ID";
    public static string inter_Id = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public static string video_Id = "YOUR_VIDEO_AD_UNIT_ID";

    public static string nid = "YOUR_NETWORK_ID";




    public static float timeCountDown = 90;
}
