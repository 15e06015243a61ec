// Stand-in for the ConsoliAds SDK: shows no ad and prints each call.
using System;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void initialize(bool userConsent) => Console.WriteLine("[ads] initialize");

    public void ShowBanner(int sceneIndex) => Console.WriteLine("[ads] banner " + sceneIndex);

    public void ShowInterstitial(int sceneIndex) => Console.WriteLine("[ads] interstitial " + sceneIndex);
}
