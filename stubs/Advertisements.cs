// Stand-in for the ad service (UnityEngine.Advertisements): no ad network. Initialize keeps the
// game id; Show prints that an ad is shown and counts it.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static string gameId { get; private set; }
        public static int shown { get; private set; }

        public static void Initialize(string gameId)
        {
            Advertisement.gameId = gameId;
        }

        public static void Show()
        {
            shown++;
            Console.WriteLine("ad shown");
        }

        internal static void Reset()
        {
            gameId = null;
            shown = 0;
        }
    }
}
