using UnityEngine;

// Plays the game's part: puts the agent into the scene with the iOS placement IDs given as
// arguments (banner, rectangle, interstitial), then uses the plugin as a game would.
GameObject go = new GameObject("MmediaAdAgent");
MmediaAdAgent agent = go.AddComponent<MmediaAdAgent>();
agent.bannerApIdIOS = args.Length > 0 ? args[0] : string.Empty;
agent.rectangleApIdIOS = args.Length > 1 ? args[1] : string.Empty;
agent.interstitialApIdIOS = args.Length > 2 ? args[2] : string.Empty;
agent.showDeviceIdInLog = true;

MmediaAdIOS ads = MmediaAdIOS.Instance();
ads.LoadBannerAd(0, 0, 0, 0);
ads.ShowBannerAd();
ads.LoadInterstitialAd();
ads.ShowInterstitialAd();
