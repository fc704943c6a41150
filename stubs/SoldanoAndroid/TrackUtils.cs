// Stand-in for the ad SDK's native (Android) side: its analytics class com.soldano.sdk.TrackUtils, which prints each event.
using System;

namespace com.soldano.sdk {
    public static class TrackUtils {
        public static void trackEvent(string eventName, string valueJson) {
            Console.WriteLine("[SDK] event " + eventName + " " + valueJson);
        }
    }
}
