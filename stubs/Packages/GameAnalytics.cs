// Stand-in for the GameAnalytics SDK (analytics service): prints each design event and keeps it.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void NewDesignEvent(string eventName)
        {
            Events.Add(eventName);
            EngineHost.Print("[analytics] " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Events.Add(eventName);
            EngineHost.Print("[analytics] " + eventName + " " + eventValue);
        }
    }
}
