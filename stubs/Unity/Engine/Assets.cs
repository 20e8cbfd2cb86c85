/*
 * Stands in for Unity's asset types: ScriptableObject (CreateInstance and Instantiate run Awake and
 * OnEnable), TextAsset, Resources.Load (a TextAsset from Resources/<name>.json, .txt or .bytes
 * beside the running assembly), Sprite, and AudioClip (its length, from AudioClip.Create).
 */
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.Awaken();
            return instance;
        }

        internal void Awaken()
        {
            Send("Awake");
            Send("OnEnable");
        }

        private void Send(string message)
        {
            for (var t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                var method = t.GetMethod(message,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(this, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                    return;
                }
            }
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }

        public override string ToString()
        {
            return content;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            var directory = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (var extension in new[] { ".json", ".txt", ".bytes" })
            {
                var file = Path.Combine(directory, path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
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

        /// <summary>A clip of lengthSamples / frequency seconds (no sound data is kept).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, clipLength = (float)lengthSamples / frequency };
        }
    }
}
