using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share the scene, the platform and the MmediaAdIOS singleton.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MmediaAdIOSTests : IDisposable
{
    private readonly List<GameObject> added = new List<GameObject>();

    public MmediaAdIOSTests()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
    }

    public void Dispose()
    {
        // Takes this test's objects out of the scene, as far as GameObject.Find sees.
        foreach(GameObject go in added) {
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
        typeof(MmediaAdIOS).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void OffTheIPhoneIdsAreTrimmedAndTheDeviceIdIsEmpty()
    {
        ResetInstance();
        MmediaAdAgent agent = AddAgent();
        agent.bannerApIdIOS = " banner-1 ";
        agent.rectangleApIdIOS = "\trect-1\n";
        agent.interstitialApIdIOS = " inter-1";
        agent.showDeviceIdInLog = true;
        Application.platform = RuntimePlatform.LinuxPlayer;

        MmediaAdIOS ads = MmediaAdIOS.Instance();

        Assert.Equal("banner-1", agent.bannerApIdIOS);
        Assert.Equal("rect-1", agent.rectangleApIdIOS);
        Assert.Equal("inter-1", agent.interstitialApIdIOS);
        Assert.Equal(string.Empty, ads.GetDeviceId());
    }
}
