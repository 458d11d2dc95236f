/*
 * Spawns traffic cars one at a time in front of the player and raises the difficulty over time. A
 * car appears only while the static flag mb_generateObject is true. Spawning clears the flag, and
 * VehicleScript sets it again when its car closes in, so spawns hand off car by car. Every 6
 * seconds the shared VehicleScript factor grows, which makes that hand-off happen earlier. On
 * first launch, two fixed tutorial cars with swipe-hand animations come before random spawning,
 * and a tap on the pause button opens the pause popup.
 */
using UnityEngine;
public class RandomObjectsGenerationCs : MonoBehaviour {

    public GameObject[] _CarPrefabs;

    public GameObject _handTutorial;
    public GameObject _popupHandler;
    public GameObject _pauseBtn;

    public Vector3[] _Car_GenrationPositions;

    public Transform _setParent;
    private Vector3 mv3_generationPoint;
    private GameObject _presentObject;
    /// <summary>
    /// Static so VehicleScript instances can request the next car; Awake sets it true so a car
    /// appears on the first unpaused frame.
    /// </summary>
    public static bool mb_generateObject = false;
    /// <summary>
    /// True until both scripted tutorial cars have been spawned.
    /// </summary>
    private bool mb_handAnimation;
    private int mi_animationCount;
    private bool mb_applicationPause;

    private RaycastHit hit;
    public Camera _orthographic_camera;

    /// <summary>
    /// Seconds counter starting at 1, so its integer part never reads 0, which would count as a
    /// multiple of 6.
    /// </summary>
    private float mf_timerCounter = 1;
    /// <summary>
    /// Latch that limits the difficulty step to once per matching second instead of once per frame.
    /// </summary>
    private bool mb_loop = true;
    private int mi_timefactor = 6;


    void Awake () {
		VehicleScript.mf_positionFactor = 0.5f;
        mb_generateObject = true;
        mb_loop = true;

        _pauseBtn.SetActive (true);
        // A missing HAND_ANIMATION key reads as 0, so the tutorial runs on first launch, with the
        // pause button hidden and a negative factor that puts the spawn threshold behind the
        // player.
        if(PlayerPrefs.GetInt("HAND_ANIMATION") == 0){
            mb_handAnimation = true;
            _pauseBtn.SetActive (false);
			VehicleScript.mf_positionFactor = -0.5f;
        }
    }
    void OnApplicationPause(bool pbool){
        mb_applicationPause = pbool;
    }
    void Update () {
        // Freezes the timer, spawning and taps while an active PopupHandler object exists or the
        // app is paused.
        if (GameObject.Find ("PopupHandler") || mb_applicationPause) {
            return;
        }
        
        mf_timerCounter += Time.deltaTime;
        // True for the whole second in which the integer part is a multiple of 6, for example 6.0
        // to 6.99 and then 12.0 to 12.99; the latch makes each such second give one IncreaseFactor
        // call.
        if((int)(mf_timerCounter) % mi_timefactor == 0){
            if(mb_loop){
                mb_loop = false;
                VehicleScript.IncreaseFactor();
            }
        }else{
            mb_loop = true;
        }

        //REPEAT GENERATION
        if (mb_generateObject) {
            if(!mb_handAnimation){
                // Integer Random.Range excludes its upper bound, so every prefab and spawn point
                // can be picked and none is out of range.
                int prefabGenerationIndex = Random.Range(0,_CarPrefabs.Length);
                int GenerationPointIndex = Random.Range(0,_Car_GenrationPositions.Length);
            
                _presentObject = Instantiate(_CarPrefabs[prefabGenerationIndex])as GameObject;
                // Yields 0 to 4, so one car in five is turned 180 degrees.
                int ji_reverseOrientation = Random.Range(0,5);
                if(ji_reverseOrientation == 1){
                    _presentObject.transform.eulerAngles = new Vector3(0,180,0);
                }
                _presentObject.transform.position = _Car_GenrationPositions[GenerationPointIndex];
                _presentObject.transform.parent = _setParent;
                // Cleared so no other car spawns until a VehicleScript sets the flag again.
                mb_generateObject = false;
            }
            else if(mi_animationCount == 0)
            {
                // First tutorial car: prefab 2 at spawn point 2, with the right-swipe hand.
                _handTutorial.SetActive(true);
                _presentObject = Instantiate(_CarPrefabs[2])as GameObject;
                _presentObject.transform.position = _Car_GenrationPositions[2];
                _presentObject.transform.parent = _setParent;
                mb_generateObject = false;
                mi_animationCount++;
                _handTutorial.GetComponent<Animation>().Play("Hand_right");
            }
            else if(mi_animationCount == 1){
                _handTutorial.SetActive(true);
                // Second tutorial car: prefab 0, reversed, at spawn point 0, with the left-swipe
                // hand; after it, the normal 0.5 factor returns and random spawning takes over.
                _presentObject = Instantiate(_CarPrefabs[0])as GameObject;
                _presentObject.transform.position = _Car_GenrationPositions[0];
                _presentObject.transform.eulerAngles = new Vector3(0,180,0);
                _presentObject.transform.parent = _setParent;
                mb_generateObject = false;
                mi_animationCount++;
                _handTutorial.GetComponent<Animation>().Play("Hand_left");
				VehicleScript.mf_positionFactor = 0.5f;
                mb_handAnimation = false;
            }
        }
        //RAYCASTING

        if (Input.GetMouseButtonUp (0)) 
        {
            // Taps here use the orthographic camera with no layer mask.
            Ray ray = _orthographic_camera.ScreenPointToRay (Input.mousePosition);
            
            if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
                GameObject objectHit = hit.collider.gameObject;
                
                if (objectHit.tag == "Button") 
                {
                    ButtonSoundManagerCs.Instance.playBtnSound();

                    // Pause reacts only while the button's _boolanimation is true.
                    if (objectHit.name == "Btn_Pause" && objectHit.GetComponent<ButtonAnimation3DCs>()._boolanimation) {
                        objectHit.GetComponent<ButtonAnimation3DCs>().ResetScale();
                        // Must be stored before the popup is activated, because its OnEnable reads
                        // it to show the pause popup.
                        PlayerPrefs.SetInt ("POPUP_NUMBER", (int)e_POPUP_MANAGER.E_POPUP_PAUSE);
                        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads,string.Empty,null);
                        _popupHandler.SetActive (true);
                        // The hand sprite stays hidden until a play button re-enables it.
                        _handTutorial.GetComponent<SpriteRenderer>().enabled = false;
                    } 
                }
            }
        }
    }
}
