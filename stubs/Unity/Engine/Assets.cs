/*
 * Stands in for ScriptableObject, TextAsset, Resources.Load (Resources/<name>.json), Sprite and
 * AudioClip.
 */
using System;
using System.IO;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            instance.Awaken();
            return instance;
        }

        internal void Awaken()
        {
            SendMessageInternal("Awake");
            SendMessageInternal("OnEnable");
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only Resources/<path>.json is looked for, and it always becomes a TextAsset, so
            // asking for any other T gives null. Unity's Resources.Load finds assets of any type
            // under any Resources folder.
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T : null;
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
        private float clipLength;

        public float length
        {
            get { return clipLength; }
        }

        // A clip of lengthSamples / frequency seconds (no sound data is kept).
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, clipLength = (float)lengthSamples / frequency };
        }
    }
}
