/*
 * Opens the Google Play details page for the given app id, with the hl query parameter set to ja.
 */
using UnityEngine;

namespace Main.Common
{
    public static class ReviewUtility
    {
        public static void ShowReviewPage(string appId)
        {
            Application.OpenURL(
                string.Concat("https://play.google.com/store/apps/details?id=", appId, "&hl=ja"));
        }
    }
}
