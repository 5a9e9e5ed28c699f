/*
 * Wraps a set of native iOS ad functions behind a lazily created singleton. The first call to
 * Instance() builds the object and configures the native side from a scene object named
 * "MmediaAdAgent": it sends ad-placement ids, the SDK log level and banner refresh settings. Every
 * public method forwards to its native function only when running as an iPhone player. Elsewhere
 * the calls do nothing and GetDeviceId returns an empty string, so the class can be called
 * unconditionally in the editor.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The extern functions are bound with "__Internal", meaning they are resolved from the app binary
/// itself, and they are reached only through the platform-guarded public methods.
/// </summary>
public class MmediaAdIOS
{
    // APIs for Mmedia SDK

    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_SetBannerApId (string apId);
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_SetRectangleApId (string apId);
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_SetInterstitialApId (string apId);
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_LoadBannerAd (int adType, int layout, int offsetX, int offsetY, bool hide = false);
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_RefreshBannerAd();
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_ShowBannerAd();
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_HideBannerAd();
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_DestroyBannerAd();
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_LoadInterstitialAd(bool hide);
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_ShowInterstitialAd();
    [DllImport ("__Internal")]
    private static extern IntPtr _em_MmediaAd_GetDeviceId();
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_SetSDKLogLevel(int logLevel);
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_SetDisableBannerAutoRefresh(bool disabled);
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_SetUseCustomBannerRefreshInterval(bool shouldUse);
    [DllImport ("__Internal")]
    private static extern void _em_MmediaAd_SetCustomBannerRefreshInterval (int interval);

    /// <summary>
    /// The constructor is private, so Instance() is the only way to get an object, and it always
    /// runs the agent configuration first.
    /// </summary>
    private MmediaAdIOS() {}

    /// <summary>
    /// Stays null until the first Instance() call and is never reset afterwards.
    /// </summary>
    private static MmediaAdIOS _instance = null;

    /// <summary>
    /// Runs once, right after construction. If the named GameObject or its component is absent,
    /// nothing is configured and the native defaults stay in place.
    /// </summary>
    private void GrabConfigFromAgent() {
        GameObject go = GameObject.Find("MmediaAdAgent");
        if(go != null) {
            MmediaAdAgent agent = go.GetComponent<MmediaAdAgent>();
            if(agent != null) {
                // Trimming writes back into the agent's fields. Because it happens before the
                // emptiness checks below, a whitespace-only id such as "  " becomes "" and is then
                // not sent at all.
                if(agent.bannerApIdIOS != string.Empty) {
                    agent.bannerApIdIOS = agent.bannerApIdIOS.Trim();
                }
                if(agent.rectangleApIdIOS != string.Empty) {
                    agent.rectangleApIdIOS = agent.rectangleApIdIOS.Trim();
                }
                if(agent.interstitialApIdIOS != string.Empty) {
                    agent.interstitialApIdIOS = agent.interstitialApIdIOS.Trim();
                }
                
                // Only non-empty ids are forwarded, so a placement left blank is simply never
                // registered natively.
                if(agent.bannerApIdIOS != string.Empty) {
                    SetBannerApId(agent.bannerApIdIOS);
                }
                if(agent.rectangleApIdIOS != string.Empty) {
                    SetRectangleApId(agent.rectangleApIdIOS);
                }
                if(agent.interstitialApIdIOS != string.Empty) {
                    SetInterstitialApId(agent.interstitialApIdIOS);
                }
                
                // The log level is always set, to 2 or 0, and the device id is read only after the
                // level has been raised.
                if(agent.showDeviceIdInLog == true) {
                    SetSDKLogLevel(2);
                    string deviceId = GetDeviceId();
                    if(deviceId != string.Empty) {
                        Debug.Log(GetType() + " INFO: " + deviceId);
                    }
                }
                else {
                    SetSDKLogLevel(0);
                }
                
                // A false flag makes no native call, so it does not actively re-enable auto
                // refresh.
                if(agent.disableBannerAutoRefresh == true) {
                    SetDisableBannerAutoRefresh(true);
                }
                
                // The enabling flag and the interval value are sent together, and the interval is
                // sent only when the flag is on.
                if(agent.useCustomBannerRefreshInterval == true) {
                    SetUseCustomBannerRefreshInterval(true);
                    SetCustomBannerRefreshInterval(agent.customBannerRefreshInterval);
                }
            }
        }
    }

    /// <summary>
    /// Configuration is read only on this first call, so later changes to the agent's fields are
    /// not picked up.
    /// </summary>
    public static MmediaAdIOS Instance()
    {
        if(_instance == null)
        {
            _instance = new MmediaAdIOS();
            _instance.GrabConfigFromAgent();
        }
        return _instance;
    }

    ///////////////////////////////////////////////////////////////////////
    // public methods
    ///////////////////////////////////////////////////////////////////////

    public void SetBannerApId(string apId) {
       // The same runtime platform guard appears in each public wrapper below.
       if(Application.platform == RuntimePlatform.IPhonePlayer) {
           _em_MmediaAd_SetBannerApId(apId);
       }
    }

    public void SetRectangleApId(string apId) {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_SetRectangleApId(apId);
        }
     }

    public void SetInterstitialApId(string apId) {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_SetInterstitialApId(apId);
        }
     }

    /// <summary>
    /// The layout, offsets and ad type are passed to the native side unchanged, and hide defaults
    /// to false.
    /// </summary>
    public void LoadBannerAd(int adType, int layout, int offsetX, int offsetY, bool hide = false) {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_LoadBannerAd(adType, layout, offsetX, offsetY, hide);
        }
    }

    public void RefreshBannerAd() {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_RefreshBannerAd();
        }
    }

    public void ShowBannerAd() {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_ShowBannerAd();
        }
    }

    public void HideBannerAd() {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_HideBannerAd();
        }
    }

    public void DestroyBannerAd() {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_DestroyBannerAd();
        }
    }

    public void LoadInterstitialAd(bool hide = false) {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_LoadInterstitialAd(hide);
        }
    }

    public void ShowInterstitialAd() {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_ShowInterstitialAd();
        }
    }
    
    public void onDestroy() {

    }

    public string GetDeviceId() {
        string deviceId = string.Empty;
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            // PtrToStringAnsi copies the native ANSI string into a managed string. Off-device, the
            // initial empty string is returned instead.
            deviceId = Marshal.PtrToStringAnsi(_em_MmediaAd_GetDeviceId());
        }
        return deviceId;
    }

    /// <summary>
    /// GrabConfigFromAgent calls this with 2 or 0, depending on the agent's showDeviceIdInLog flag.
    /// </summary>
    public void SetSDKLogLevel(int logLevel) {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_SetSDKLogLevel(logLevel);
        }
    }
    
    public void SetDisableBannerAutoRefresh(bool disabled) {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_SetDisableBannerAutoRefresh(disabled);
        }
    }
    
    public void SetUseCustomBannerRefreshInterval(bool shouldUse) {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_SetUseCustomBannerRefreshInterval(shouldUse);
        }
    }
    
    /// <summary>
    /// This value is sent by GrabConfigFromAgent only after
    /// SetUseCustomBannerRefreshInterval(true).
    /// </summary>
    public void SetCustomBannerRefreshInterval(int interval) {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            _em_MmediaAd_SetCustomBannerRefreshInterval(interval);
        }
    }
}
