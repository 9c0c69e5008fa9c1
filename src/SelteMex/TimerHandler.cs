using System;
using System.Timers;
using UnityEngine;

namespace SelteMex
{
    /// <summary>
    /// Polls for a full-screen ad at the HomeScreen location and shows it once; the instance path
    /// runs on Unity's invoke loop, the static path on a timer.
    /// </summary>
    public class TimerHandler : MonoBehaviour
    {
		public static System.Timers.Timer aTime;

		// instance method to invoke chartboost interstitial using inbuilt timer 
		public void StartInvokeRepeating()
		{
			// First check after 0.1 s, then once a second until an interstitial is shown.
			InvokeRepeating("callChartAds", 0.1f, 1f);
		}

		public void callChartAds()
	    {
	        print("Chartboost Invoke Repeating");
	        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.HomeScreen))
	        {
	            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.HomeScreen);
	            // Stop polling and remove this helper so the ad is shown only once.
	            CancelInvoke("callChartAds");

		        MelrovikAds.canCallAdFail = true;
		        Destroy(gameObject);
	            
				return;
	        }

	        // Nothing is ready yet, so request a load for a later tick to show.
	        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.HomeScreen);
	    }



		// static method to invoke chartboost interstitial using inbuilt Timed Event
		public static void SetTimer()
		{
			// Create a timer with a one second interval.
			if (aTime == null)
			{
				// Reused across calls; AutoReset keeps it firing every second until the handler
				// disables it.
				aTime = new System.Timers.Timer(1000);
			}
			// Hook up the Elapsed event for the timer. 
			// Unhooked first, so a second call does not run the handler twice a tick.
			aTime.Elapsed -= OnTimedEvent;
			aTime.Elapsed += OnTimedEvent;
			aTime.AutoReset = true;
			aTime.Enabled = true;
		}

		private static void OnTimedEvent(System.Object source, ElapsedEventArgs e)
		{
			print("Chartboost Time Event");
			if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.HomeScreen))
			{
				ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.HomeScreen);
				
				// stop Timer
				aTime.Enabled = false;
				// unsubscribe from timer, otherwise eachtime ad loaded it shows 
				aTime.Elapsed -= OnTimedEvent;
			}
			else
			{
				ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.HomeScreen);
			}
		}
    }
}
