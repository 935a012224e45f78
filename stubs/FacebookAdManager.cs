// Stand-in for the ad manager: no ad network is reached here, so it only says that an ad would show.
using System;

public class FacebookAdManager
{
    public static FacebookAdManager Instance = new FacebookAdManager();

    public void ShowInterstitial() => Console.WriteLine("Ad: an interstitial ad would show here");
}
