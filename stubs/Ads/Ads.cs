// Stand-in for the ad plug-ins the game calls (SelteMex's TenlogixAds, AlternateAdCall and
// MelrovikAds; Chartboost's interstitials). No ad service is reached: each call prints what the
// service would do, a rewarded video counts as watched, and an interstitial is loaded on request.
using System;
using System.Collections.Generic;

namespace SelteMex
{
    public interface IuserInIcentivizedCallback
    {
        void incentivizeUsers();
    }

    public static class TenlogixAds
    {
        public static void logScreen(string screen) { Console.WriteLine("Ads: screen " + screen); }
        public static void getBanner(string screen, int position, bool show) { Console.WriteLine("Ads: banner on " + screen); }
        public static void destroyBanners() { Console.WriteLine("Ads: banners removed"); }

        public static void showVideoAd(IuserInIcentivizedCallback callback)
        {
            Console.WriteLine("Ads: rewarded video played");
            callback.incentivizeUsers();
        }
    }

    public static class AlternateAdCall
    {
        public static void CallInterstitialAd(string screen) { Console.WriteLine("Ads: interstitial asked for on " + screen); }
    }

    public static class MelrovikAds
    {
        public static bool canCallAdFail;
    }
}

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    // Called from a timer thread too, so the loaded ads are kept under a lock.
    public static class Chartboost
    {
        static readonly HashSet<CBLocation> loaded = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location)
        {
            lock (loaded) loaded.Add(location);
            Console.WriteLine("Chartboost: interstitial loaded for " + location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            lock (loaded) return loaded.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            lock (loaded) loaded.Remove(location);
            Console.WriteLine("Chartboost: interstitial shown at " + location);
        }
    }
}
