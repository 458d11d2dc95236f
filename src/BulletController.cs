/*
 * Moves the bullet along its local direction every physics step and destroys its game object once
 * the life timer, set to one unit in Start, stops running.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {
	
	private CustomTimer mLifeTimer = new CustomTimer();
	
	private int mLifeTime = 1;
	
	// direction vector for bullets to move
	private Vector3 mDirectionToMove = new Vector3(0.0f, 0.0f ,1.0f);
	
	private int mSpeedOfBullet = 10;
	
	// Use this for initialization
	void Start () {
	
		mLifeTimer.StartTimerWithValue = mLifeTime;
		
		// Scaling once here makes each FixedUpdate step move 10 units along local z.
		mDirectionToMove = mDirectionToMove * mSpeedOfBullet;
	}
	void FixedUpdate()
	{
		transform.Translate(mDirectionToMove);
		if(mLifeTimer.isTimerRunning)
		{
			if(!mLifeTimer.RunTimer())
			{
				Destroy(this.gameObject);
			}
		}
	}
	
}
