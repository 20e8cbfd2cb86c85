/*
 * Stands in for UnityEngine.AndroidJavaClass and AndroidJavaObject, the bridge to Java on an
 * Android device. There is no Java here: a call or field that gives a Java object gives a blank
 * stand-in object, and any other value is its type's default (null for a string).
 */
namespace UnityEngine
{
    public class AndroidJavaObject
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
