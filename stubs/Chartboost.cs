// Stand-in for the Chartboost SDK, not the SDK: it shows no ad and reaches no server. It logs each
// interstitial that the game asks for and counts them for a run or a test to read.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class Chartboost
    {
        public static int interstitialsShown;

        public static void showInterstitial(CBLocation location)
        {
            interstitialsShown++;
            Console.WriteLine("Chartboost: interstitial shown at " + location);
        }
    }
}
