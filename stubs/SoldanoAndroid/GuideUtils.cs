// Stand-in for the ad SDK's native (Android) side: its guide class com.soldano.sdk.GuideUtils, which prints the score guide.
using System;

namespace com.soldano.sdk {
    public static class GuideUtils {
        public static void showScoreGuide() {
            Console.WriteLine("[SDK] score guide shown");
        }
    }
}
