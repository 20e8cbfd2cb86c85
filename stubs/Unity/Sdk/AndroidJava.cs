/*
 * Stands in for AndroidJavaClass/AndroidJavaObject: no Java here, so calls give default values
 * (a blank object where a Java object is asked for), and Dispose has no Java reference to free.
 */
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Default<T>();
        }

        internal static T Default<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("java.lang.Object");
            }
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return Default<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Default<T>();
        }
    }
}
