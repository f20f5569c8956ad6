// Stand-in for the ad service: RewardedVideo prints that a rewarded video was asked for and shows none.
using System;

public static class AddsCalling
{
    public static void RewardedVideo() => Console.WriteLine("Ad: rewarded video asked for (none shown)");
}
