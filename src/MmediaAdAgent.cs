using UnityEngine;

/// <summary>
/// Scene component holding the plugin's settings; MmediaAdIOS reads it from the GameObject named
/// "MmediaAdAgent" on its first Instance().
/// </summary>
public class MmediaAdAgent : MonoBehaviour
{
    // Unset strings start empty, as Unity's inspector leaves them.
    public string bannerApIdIOS = string.Empty;
    public string rectangleApIdIOS = string.Empty;
    public string interstitialApIdIOS = string.Empty;
    public bool showDeviceIdInLog;
    public bool disableBannerAutoRefresh;
    public bool useCustomBannerRefreshInterval;
    public int customBannerRefreshInterval;
}
