using UnityEngine;

namespace DorleNoGame.Tools
{
	/// <summary>
	/// Makes, on first use, a GameObject with a T that is kept across scene loads, and returns that T.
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
					GameObject obj = new GameObject(typeof(T).Name);
					_instance = obj.AddComponent<T>();
					DontDestroyOnLoad(obj);
				}

				return _instance;
			}
		}
	}
}
