// Stand-ins for the ad SDKs (AdMob's admob plugin, StartApp, Heyzap), with only the members the scripts
// call. No ad network here: each prints a line when it shows an ad or puts up or takes down a banner.
// An interstitial is ready once loaded or fetched, and showing it uses it up.
using System;
using System.Collections.Generic;

namespace admob
{
    public enum AdSize { Banner, MediumRectangle }
    public enum AdPosition { TOP_CENTER, BOTTOM_LEFT, MIDDLE_CENTER }

    public class Admob
    {
        internal static Admob instance;
        bool loaded;
        // Labels of the banners up, in the order they went up.
        public readonly List<string> Banners = new List<string>();

        public static Admob Instance() { return instance ?? (instance = new Admob()); }
        public void initAdmob(string bannerID, string fullID) { }
        public void loadInterstitial() { loaded = true; }
        public bool isInterstitialReady() { return loaded; }

        public void showInterstitial()
        {
            if (loaded) Console.WriteLine("AdMob shows an interstitial");
            loaded = false;
        }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName)
        {
            Console.WriteLine("AdMob banner " + instanceName + " up");
            if (!Banners.Contains(instanceName)) Banners.Add(instanceName);
        }

        public void removeBanner(string instanceName)
        {
            if (Banners.Remove(instanceName)) Console.WriteLine("AdMob banner " + instanceName + " down");
        }
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        internal static bool loaded;
        public static void init() { }
        public static void loadAd() { loaded = true; }
        public static void showSplash() { Console.WriteLine("StartApp splash screen"); }

        public static void showAd()
        {
            if (loaded) Console.WriteLine("StartApp shows an interstitial");
            loaded = false;
        }
    }
}

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static void Start(string publisherId, int options) { }
    }

    public static class HZInterstitialAd
    {
        internal static bool available;
        public static void Fetch() { available = true; }
        public static bool IsAvailable() { return available; }

        public static void Show()
        {
            if (available) Console.WriteLine("Heyzap shows an interstitial");
            available = false;
        }
    }
}
