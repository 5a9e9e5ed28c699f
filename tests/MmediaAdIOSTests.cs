/*
 * Tests that MmediaAdIOS sends each call to the native plugin as one text line, sets itself up
 * from the scene agent only on its first Instance(), and sends nothing when not on the iPhone
 * player. Each test reads the native log through Calls(), and the constructor calls it once to
 * throw away lines left by earlier tests. The constructor and Dispose reset the platform and
 * rename the test's agent objects, and ResetInstance clears the singleton, so tests that run one
 * at a time don't see each other's agents. Expected lines show bools as 1 or 0 and ApIds with
 * outer whitespace removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// The tests share the scene, the platform and the MmediaAdIOS singleton.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MmediaAdIOSTests : IDisposable
{
    private readonly List<GameObject> added = new List<GameObject>();

    // The native stand-in's lines since the last call (stubs/MmediaAdNative.c).
    [DllImport("__Internal")]
    private static extern IntPtr _em_MmediaAd_Calls();

    private static string Calls()
    {
        // Copies the characters up to the first zero byte into a managed string.
        return Marshal.PtrToStringAnsi(_em_MmediaAd_Calls());
    }

    public MmediaAdIOSTests()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Calls();
    }

    public void Dispose()
    {
        // Takes this test's objects out of the scene, as far as GameObject.Find sees.
        foreach(GameObject go in added) {
            // The scene list never removes objects and Find matches by name, so renaming is what
            // hides the agent from later Instance() calls.
            go.name = "removed";
        }
        Application.platform = RuntimePlatform.IPhonePlayer;
    }

    private MmediaAdAgent AddAgent()
    {
        GameObject go = new GameObject("MmediaAdAgent");
        added.Add(go);
        return go.AddComponent<MmediaAdAgent>();
    }

    // So that the next Instance() is a first one and reads the agent.
    private static void ResetInstance()
    {
        // Writes null into the private static field named _instance, so this breaks if that field
        // is renamed.
        typeof(MmediaAdIOS).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void OffTheIPhoneNothingReachesTheNativePlugin()
    {
        ResetInstance();
        MmediaAdAgent agent = AddAgent();
        agent.bannerApIdIOS = " banner-1 ";
        agent.rectangleApIdIOS = "\trect-1\n";
        agent.interstitialApIdIOS = " inter-1";
        agent.showDeviceIdInLog = true;
        // Set after the agent is filled in and before Instance(), so the first Instance() runs off
        // the iPhone.
        Application.platform = RuntimePlatform.LinuxPlayer;

        MmediaAdIOS ads = MmediaAdIOS.Instance();

        // Trimmed values are written back into the agent whatever the platform.
        Assert.Equal("banner-1", agent.bannerApIdIOS);
        Assert.Equal("rect-1", agent.rectangleApIdIOS);
        Assert.Equal("inter-1", agent.interstitialApIdIOS);
        // Off the iPhone, GetDeviceId returns an empty string without asking the native side.
        Assert.Equal(string.Empty, ads.GetDeviceId());

        ads.SetBannerApId("banner-2");
        ads.SetRectangleApId("rect-2");
        ads.SetInterstitialApId("inter-2");
        ads.LoadBannerAd(0, 1, 0, 0);
        ads.RefreshBannerAd();
        ads.ShowBannerAd();
        ads.HideBannerAd();
        ads.DestroyBannerAd();
        ads.LoadInterstitialAd();
        ads.ShowInterstitialAd();
        ads.SetSDKLogLevel(1);
        ads.SetDisableBannerAutoRefresh(true);
        ads.SetUseCustomBannerRefreshInterval(true);
        ads.SetCustomBannerRefreshInterval(30);
        // None of the fourteen calls above leaves a line in the log.
        Assert.Equal(string.Empty, Calls());
    }

    [Fact]
    public void InstanceConfiguresFromTheAgentOnce()
    {
        ResetInstance();
        MmediaAdAgent agent = AddAgent();
        agent.bannerApIdIOS = "  banner-1 ";
        agent.interstitialApIdIOS = "inter-1\t";
        agent.showDeviceIdInLog = true;
        agent.disableBannerAutoRefresh = true;
        agent.useCustomBannerRefreshInterval = true;
        agent.customBannerRefreshInterval = 45;
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        // Debug.Log writes to Console, so redirecting it captures the device id that Instance()
        // logs.
        Console.SetOut(log);

        MmediaAdIOS ads;
        try {
            ads = MmediaAdIOS.Instance();
        }
        finally {
            Console.SetOut(stdout);
        }

        // The empty rectangle ApId sends nothing, showDeviceIdInLog gives log level 2 and a
        // GetDeviceId call, and true flags arrive as 1.
        Assert.Equal("SetBannerApId banner-1\nSetInterstitialApId inter-1\nSetSDKLogLevel 2\nGetDeviceId\n"
            + "SetDisableBannerAutoRefresh 1\nSetUseCustomBannerRefreshInterval 1\nSetCustomBannerRefreshInterval 45\n", Calls());
        // The native side answers GetDeviceId with the host name, which is logged after the
        // "MmediaAdIOS INFO: " prefix.
        Assert.Equal("MmediaAdIOS INFO: " + Dns.GetHostName() + Environment.NewLine, log.ToString());
        // A second Instance() returns the same object and adds no lines.
        Assert.Same(ads, MmediaAdIOS.Instance());
        Assert.Equal(string.Empty, Calls());
    }

    [Fact]
    public void InstanceSendsOnlyWhatTheAgentAsksFor()
    {
        ResetInstance();
        MmediaAdAgent agent = AddAgent();
        agent.customBannerRefreshInterval = 30;
        MmediaAdIOS.Instance();
        // With every flag false and no ApIds, only log level 0 is sent; the interval of 30 stays
        // unsent because useCustomBannerRefreshInterval is false.
        Assert.Equal("SetSDKLogLevel 0\n", Calls());

        // An agent object without the component, then no agent object at all.
        added[0].name = "removed";
        added.Add(new GameObject("MmediaAdAgent"));
        ResetInstance();
        MmediaAdIOS.Instance();
        added[1].name = "removed";
        ResetInstance();
        MmediaAdIOS.Instance();
        // An agent object without the component, and no agent object at all, both lead to no calls
        // and no exception.
        Assert.Equal(string.Empty, Calls());
    }

    [Fact]
    public void BannerAndRectangleCallsReachTheNativePlugin()
    {
        MmediaAdIOS ads = MmediaAdIOS.Instance();
        ads.SetBannerApId("banner-1");
        ads.SetRectangleApId("rect-1");
        ads.LoadBannerAd(1, 2, 3, 4);
        // The optional last argument arrives as 1; when it is left out, as on the line before, it
        // arrives as 0.
        ads.LoadBannerAd(0, 1, -5, 6, true);
        ads.RefreshBannerAd();
        ads.ShowBannerAd();
        ads.HideBannerAd();
        ads.DestroyBannerAd();
        Assert.Equal("SetBannerApId banner-1\nSetRectangleApId rect-1\nLoadBannerAd 1 2 3 4 0\nLoadBannerAd 0 1 -5 6 1\n"
            + "RefreshBannerAd\nShowBannerAd\nHideBannerAd\nDestroyBannerAd\n", Calls());
    }

    [Fact]
    public void InterstitialCallsReachTheNativePlugin()
    {
        MmediaAdIOS ads = MmediaAdIOS.Instance();
        ads.SetInterstitialApId("inter-1");
        ads.LoadInterstitialAd(true);
        ads.LoadInterstitialAd();
        ads.ShowInterstitialAd();
        Assert.Equal("SetInterstitialApId inter-1\nLoadInterstitialAd 1\nLoadInterstitialAd 0\nShowInterstitialAd\n", Calls());
    }

    [Fact]
    public void GetDeviceIdReturnsWhatTheNativePluginGives()
    {
        // The device id is passed through unchanged from the native side.
        Assert.Equal(Dns.GetHostName(), MmediaAdIOS.Instance().GetDeviceId());
    }

    [Fact]
    public void SdkSettingsReachTheNativePlugin()
    {
        MmediaAdIOS ads = MmediaAdIOS.Instance();
        ads.SetSDKLogLevel(3);
        ads.SetDisableBannerAutoRefresh(false);
        ads.SetUseCustomBannerRefreshInterval(true);
        ads.SetCustomBannerRefreshInterval(60);
        Assert.Equal("SetSDKLogLevel 3\nSetDisableBannerAutoRefresh 0\nSetUseCustomBannerRefreshInterval 1\n"
            + "SetCustomBannerRefreshInterval 60\n", Calls());
    }
}
