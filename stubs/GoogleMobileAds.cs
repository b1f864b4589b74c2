// Stand-in for the ad network's client (GoogleMobileAds.Api), not the network: just the members that
// the game's scripts call. A loaded interstitial "shows" by printing that it is shown.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public sealed class AdRequest
    {
        public IReadOnlyDictionary<string, string> extras { get; private set; }

        public sealed class Builder
        {
            readonly Dictionary<string, string> extras = new Dictionary<string, string>();

            public Builder AddExtra(string key, string value)
            {
                extras[key] = value;
                return this;
            }

            public AdRequest Build() => new AdRequest { extras = new Dictionary<string, string>(extras) };
        }
    }

    public sealed class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Destroy() => loaded = false;

        /// <summary>An interstitial shows once; it must be loaded again to show again.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("interstitial ad shown: " + adUnitId);
        }
    }
}
