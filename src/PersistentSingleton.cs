using UnityEngine;

namespace DorleNoGame.Tools
{
	/// <summary>
	/// Returns the T in the scene, or makes a GameObject with a T that is kept across scene loads.
	/// </summary>
	public class PersistentSingleton<T> : MonoBehaviour where T : Component, new()
	{
		private static T _instance;
		public static T Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = GameObject.FindObjectOfType<T>();
				}
				if(_instance == null)
				{
					GameObject obj = new GameObject(typeof(T).Name);
					_instance = obj.AddComponent<T>();
					DontDestroyOnLoad(obj);
				}

				return _instance;
			}
		}
	}
}
