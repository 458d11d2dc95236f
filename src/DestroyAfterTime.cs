/*
 * Destroys its own game object _LifeTime seconds after Start runs.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {
	
	public float _LifeTime;
	// Use this for initialization
	void Start () {
		Invoke("DestroyObj",_LifeTime);
	}
	
	void DestroyObj()
	{
		Destroy(gameObject);	
	}
}
