/*
 * Each car measures its z gap to the player, destroys itself once it is more than 3.5 units
 * behind, and requests the next spawn once, when the gap shrinks below its starting gap times the
 * shared factor.
 */
using UnityEngine;

public class VehicleScript : MonoBehaviour {
    GameObject mg_PlayerObject;

	/// <summary>
	/// Shared by all cars; set by the spawner and raised by IncreaseFactor.
	/// </summary>
	public static float mf_positionFactor  ;
    float mf_playerPosition_z;
    float mf_actualDifference_z;
    bool mb_runloop = true;
    // Use this for initialization
    void Start () {
        mg_PlayerObject = GameObject.FindWithTag ("Player");
        mf_playerPosition_z = mg_PlayerObject.transform.position.z;
        // Starting gap, for example 20 units; with factor 0.5 the next spawn is requested once the
        // gap drops under 10.
        mf_actualDifference_z =  gameObject.transform.position.z - mf_playerPosition_z;
    }

    // Update is called once per frame
    void Update () {
        if (GameObject.Find ("PopupHandler")) {
            return;
        }
        mf_playerPosition_z = mg_PlayerObject.transform.position.z;
        if (gameObject.transform.position.z + 3.5f < mf_playerPosition_z) {
            Destroy(gameObject);
        }
		if ((gameObject.transform.position.z - mf_playerPosition_z) < 
			(mf_actualDifference_z * mf_positionFactor) && mb_runloop) {
            RandomObjectsGenerationCs.mb_generateObject = true;
            // Prevents the same car from requesting a second spawn.
            mb_runloop = false;
        }
    }
    public static void IncreaseFactor(){
		// Adds 0.1 and clamps to the range 0 to 0.9, so 0.5 steps to 0.6 up to 0.9 and -0.5
		// becomes 0; at 0.9 with a gap of 20, the next car is requested at 18.
		mf_positionFactor = Mathf.Clamp (mf_positionFactor + 0.1f, 0f, 0.9f);
    }
}
