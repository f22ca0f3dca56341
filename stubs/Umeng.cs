// Stand-in for the Umeng analytics SDK: each call is logged.
using UnityEngine;

namespace Umeng
{
    /// <summary>
    /// Nothing is sent, unlike the real SDK.
    /// </summary>
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Debug.Log("Analytics start " + appKey + " " + channelId); }
        public static void EnableActivityDurationTrack(bool enable) { Debug.Log("Analytics duration track " + enable); }
        public static void PageBegin(string page) { Debug.Log("Analytics page " + page); }
        public static void Event(string eventId) { Debug.Log("Analytics event " + eventId); }
    }
}
