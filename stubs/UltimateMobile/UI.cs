// Stand-in for the mobile-services plug-in's dialogs, review, sharing and analytics: each prints what it would show.
using System;
using SA.Foundation.Templates;
using UnityEngine;

namespace SA.CrossPlatform.UI
{
    public static class UM_DialogsUtility
    {
        public static void ShowMessage(string title, string message) { Debug.Log("UM dialog: [" + title + "] " + message); }
    }

    public static class UM_ReviewController
    {
        public static void RequestReview() { Debug.Log("UM review: review requested"); }
    }
}

namespace SA.CrossPlatform.Social
{
    public class UM_ShareDialogBuilder
    {
        internal string Text, Url, Image = "none";
        public void SetText(string text) { Text = text; }
        public void SetUrl(string url) { Url = url; }
        public void AddImage(Texture2D image) { Image = image.width + "x" + image.height; }
    }

    public class UM_iNativeSharingClient
    {
        /// <summary>
        /// Logs the text, link and image size, then reports success next frame, without opening the
        /// system share sheet the plug-in shows.
        /// </summary>
        public void SystemSharingDialog(UM_ShareDialogBuilder builder, Action<SA_Result> callback)
        {
            Debug.Log("UM share: text \"" + builder.Text + "\" link " + builder.Url + " image " + builder.Image);
            UM_StandIn.Later(() => callback(new SA_Result()));
        }
    }

    public static class UM_SocialService
    {
        public static UM_iNativeSharingClient SharingClient { get; } = new UM_iNativeSharingClient();
    }
}

namespace SA.CrossPlatform.Analytics
{
    public class UM_AnalyticsClient
    {
        public void Init() { Debug.Log("UM analytics: started"); }
    }

    public static class UM_AnalyticsService
    {
        public static UM_AnalyticsClient Client { get; } = new UM_AnalyticsClient();
    }
}
