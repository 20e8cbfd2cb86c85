/*
 * Scene singleton base: Instance finds and caches the first object of type T, Awake destroys any
 * other copy, optionally marks the kept one DontDestroyOnLoad, then calls the Setup hook for
 * subclasses.
 */
using UnityEngine;

namespace Belravio
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		public bool Persistent = false;

		protected static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = (T)FindObjectOfType(typeof(T));
				}
				return instance;
			}
		}

		protected void Awake()
		{
			if (this != Instance)
			{
				Destroy(this.gameObject);
				return;
			}

			if (Persistent)
			{
				DontDestroyOnLoad(this.gameObject);
			}

			Setup();
		}

		protected virtual void Setup() { }
	}
}
