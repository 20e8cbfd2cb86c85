/*
 * Serializable data classes for app recommendations: a top-level RecommendInfo with a version
 * number, per-platform icon base URLs and app lists split into jp and en locales. Each locale
 * holds store base URLs and app entries, and each entry carries its own iOS and Android store
 * link. Unity serialization matches public fields by name, so renaming a field stops it being
 * filled from existing data that uses the old name.
 */
using System;
using System.Collections.Generic;

namespace OneLine.Recommend
{
    [Serializable]
    public class StoreUrl
    {
        public string ios;
        public string android;
    }

    [Serializable]
    public class Info
    {
        public string id;
        public string title;
        public string sub_title;
        public string icon;
        public StoreUrl store_url;
    }

    [Serializable]
    public class Local
    {
        public string appstore_base_url;
        public string googleplay_base_url;
        public List<Info> info;
    }

    [Serializable]
    public class AppInfo
    {
        public Local jp;
        public Local en;
    }

    [Serializable]
    public class RecommendInfo
    {
        public int version;
        public string icon_base_url_ios;
        public string icon_base_url_android;
        public AppInfo app_info;
    }
}
