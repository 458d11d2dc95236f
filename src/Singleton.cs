using UnityEngine;

namespace App.Pattern
{
	// Gives T one instance, made on first use on its own object that is kept across levels.
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T minstance;

		public static T Instance
		{
			get
			{
				if(minstance == null)
				{
					GameObject obj = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(obj);
					minstance = obj.AddComponent<T>();
				}
				return minstance;
			}
		}
	}
}
