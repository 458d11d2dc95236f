/*
 * Scrolls this object toward negative z each frame, recycles a chain of path segments with newly
 * drawn obstacles, and drives the score, best-score and day/night presentation. Start copies the
 * inspector paths into mPaths and reads the saved best score, and SetThemeOfTheGame picks day or
 * night from the local hour and starts two fade coroutines. Update moves the object, raises the
 * speed every ten seconds, may start weather effects, and turns frame counts into a score saved
 * under SCORE. SwapPaths moves the front segment ahead and asks CreateObstacles for an obstacle
 * from a per-type pool that empties before it refills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public enum PathType
{
    Stadium = 0,
    Tunnel,
    City
}

[System.Serializable]
public class StadiumObsAssets
{
    public GameObject _ObsPrefab;
}

[System.Serializable]
public class TunnelObsAssets
{
    public GameObject _ObsPrefab;
    public GameObject _EnvForThisPath;
}

[System.Serializable]
public class CityObsAssets
{
    public GameObject _ObsPrefab;
    public GameObject _EnvForThisPath;
}


[System.Serializable]
public class PathAssets
{
    public Transform _Path;
}

/// <summary>
/// Each segment's PathHandler holds its type, which picks the obstacle pool, and its current
/// obstacle, which SwapPaths destroys before attaching the next.
/// </summary>
public class PathHandler : MonoBehaviour
{
    public PathType _PathType;
    public GameObject _ObsCreated;
}

public class PathPoolManager : MonoBehaviour
{
    /// <summary>
    /// Added to the front segment's z in SwapPaths; with 2608 a segment at z 0 moves to z 2608.
    /// </summary>
    public float _DistanceToSwap = 2608f;
    public bool _CreateObs = true;
    public List<PathAssets> _PathObj;
    public List<StadiumObsAssets> _StadiumObsToCreate;
    public List<TunnelObsAssets> _TunnelObsToCreate;
    public List<CityObsAssets> _CityObsToCreate;
    private Transform mTempToSwap;
    private Transform mtransform;
    private List<Transform> mPaths = new List<Transform>();

    /// <summary>
    /// Working copies of the inspector lists: CreateObstacles removes each entry it uses and
    /// refills a list only when it is empty.
    /// </summary>
    private List<StadiumObsAssets> mgStadiumObsToBeCreated = new List<StadiumObsAssets>();
    private List<CityObsAssets> mgCityObstacleToBeCreated = new List<CityObsAssets>();
    private List<TunnelObsAssets> mgTunnelObstacleToBeCreated = new List<TunnelObsAssets>();

    private Vector3 mPositionToShift = new Vector3(0f, 0f, 0f);
    private Vector3 mPositionCalculated = new Vector3(0f, 0f, 0f);
    public GUIText _scoreText;
    public GUIText _BestScoreTxt;
    private bool mb_enableNightmode;
    public int mi_ScoreCounter;
    private int mi_timefactor = 10;
    private float mf_timerCounter = 1;

    public GameObject mg_BG;
    public GameObject mg_particleEffect;
    public GameObject mg_particleRainEffect;
    /// <summary>
    /// Subtracted from z once per frame, not scaled by Time.deltaTime; the speed steps keep it
    /// between 0.7 and 1.6.
    /// </summary>
    private float mSpeedToTranslate = 0.7f;
    public GameObject mg_moon;
    public GameObject mg_highscorePrefab;
    public GameObject mg_pauseBtn;
    private bool mb_applicationPause;
    private int mi_HighScore;
    public GameObject mg_popUpGameOver;
    public GameObject mg_popUpPause;
    public GameObject mg_popupHandler;
    public GameObject mg_popupscore;

    void Start()
    {
        mf_speedIncrementFactor = 0.1f;
        mg_BG.renderer.material.color = Color.white;
        mg_particleEffect.SetActive(false);
        mg_particleRainEffect.SetActive(false);
        mb_highScorebool = true;
        // SwapPaths recycles index 0 first, so _PathObj[0] is the first segment moved ahead.
        for (int i = 0; i < _PathObj.Count; i++)
        {
            mPaths.Add(_PathObj[i]._Path);
        }
        mtransform = transform;
        mPositionCalculated = transform.position;
        _BestScoreTxt.text = "BEST SCORE : " + PlayerPrefs.GetInt("BEST_SCORE");
        // GetInt gives 0 when nothing is saved, so on a first run any score above 0 triggers the
        // high-score effect.
        mi_HighScore = PlayerPrefs.GetInt("BEST_SCORE");
        SetThemeOfTheGame();

    }
    void SetThemeOfTheGame()
    {
        mg_moon.SetActive(false);
        mg_moon.transform.position = new Vector3(-2.41f, -2f, 0);
        // Only the hour is checked, so 17:59 still counts as day and 18:00 is night.
        int currentHour = System.DateTime.Now.Hour;
        if ((currentHour >= 8) && (currentHour <= 17)) //8.00AM-5.00PM
        {
            mg_particleEffect.SetActive(false);
            mg_moon.SetActive(false);
            // Day: the background brightens from 0.1 to 1 over 3 seconds while FadeIn takes the
            // score text and pause button from white to black.
            StartCoroutine(FadeOut(0.1f, 1f, 3f, mg_BG));
            StartCoroutine(FadeIn(0f, 1f, 3f));
            mb_enableNightmode = false;
        }
        else
        {
            StartCoroutine(FadeOut(0.8f, 0.1f, 3f, mg_BG));
            StartCoroutine(FadeIn(1f, 0f, 3f));
            mg_moon.SetActive(true);
            mb_enableNightmode = true;
        }
    }

    /// <summary>
    /// Runs on both pause and resume; the flag halts Update while paused, and resuming re-checks
    /// the hour and restarts the fades.
    /// </summary>
    void OnApplicationPause(bool pbool)
    {
        mb_applicationPause = pbool;
        SetThemeOfTheGame();
    }
    public void resetSpeed()
    {
        mSpeedToTranslate = 0.7f;
    }
    void Update()
    {

        // GameObject.Find sees only active objects, so FreeContinue halts the scroll only while
        // active; the PopupHandler check below lets the scroll continue but pauses speed steps and
        // scoring.
        if (mg_popUpPause.activeInHierarchy || mg_popUpGameOver.activeInHierarchy || mb_applicationPause || GameObject.Find("FreeContinue"))
        {
            return;
        }
        // Since the target is 5 below and the speed stays at most 1.6, this subtracts the full
        // speed; at 0.7 and 60 frames per second that is 42 units a second.
        mPositionCalculated.z = Mathf.MoveTowards(mPositionCalculated.z, mPositionCalculated.z - 5.0f, mSpeedToTranslate);
        mtransform.position = mPositionCalculated;
        if (mg_popupHandler.activeInHierarchy) { return; }

        ///////////////// SPEED INCREMENTING..///////////////////
        mf_timerCounter += Time.deltaTime;
        // The condition holds for a whole second at a time, while the counter is between 10 and
        // 11, 20 and 21 and so on; mb_loop lets only the first frame of each window act and is
        // re-armed once the window passes.
        if (((int)mf_timerCounter % mi_timefactor == 0) && (int)mf_timerCounter > 2)
        {
            if (mb_loop)
            {
                // Steps of 0.1 take about nine windows to go from 0.7 to the 1.6 cap.
                mSpeedToTranslate = Mathf.Clamp(mSpeedToTranslate + mf_speedIncrementFactor, 0.7f, 1.6f);

                if (mf_speedIncrementFactor > 1)
                {
                    mf_speedIncrementFactor = 0.05f;
                }
                if (mSpeedToTranslate == 1f)
                {
                    // The integer overload excludes the upper bound, so rval is 0, 1 or 2 and rain
                    // has a one-in-three chance.
                    int rval = Random.Range(0, 3);

                    if (mb_enableNightmode)
                    {
                        _scoreText.color = Color.white;
                        mg_pauseBtn.GetComponent<SpriteRenderer>().color = Color.white;
                        if (rval == 0)
                        {
                            mg_particleRainEffect.SetActive(true);
                        }
                        else
                        {
                            mg_particleEffect.SetActive(true);
                        }
                        mb_enableNightmode = false;
                    }
                    else
                    {
                        if (rval == 0)
                        {
                            mg_particleRainEffect.SetActive(true);
                            StartCoroutine(FadeOut(0.8f, 0.5f, 3f, mg_BG));
                        }
                    }
                    mg_BG.SetActive(true);
                }
                mb_loop = false;
            }
        }
        else
        {
            mb_loop = true;
        }
        //////////////////SCORE COUNTING..///////////////////
        int scoreCalculated = mi_ScoreCounter++ / 30;
        _scoreText.text = "SCORE : " + scoreCalculated;
        PlayerPrefs.SetInt("SCORE", scoreCalculated);

        // mi_HighScore is only read in Start, and mb_highScorebool limits the effect to the first
        // frame this run passes it.
        if ( (scoreCalculated > mi_HighScore) && mb_highScorebool)//test highscore
        {
            GameObject dummyhighscoreObj = Instantiate(mg_highscorePrefab) as GameObject;
            dummyhighscoreObj.SetActive(true);
            dummyhighscoreObj.GetComponent<TextMesh>().text = "HIGH SCORE"; //spawn highscore effect
            Destroy(dummyhighscoreObj, 3.02f);
            mb_highScorebool = false;
        }
    }
    bool mb_loop = true;
    float mf_speedIncrementFactor = 0.1f;
    bool mb_highScorebool = true;

    /// <summary>
    /// t climbs from 0 to 1 at 1/time per second, writing a grey from start toward end into the
    /// material each frame.
    /// </summary>
    IEnumerator FadeOut(float start, float end, float time, GameObject obj)
    {
        float speed = 1 / time;
        float t = 0;
        while (t < 1)
        {
            float col = Mathf.Lerp(start, end, t);
            obj.renderer.material.color = new Color(col, col, col, 1);  // set FadeOut
            yield return 0;
            t += Time.deltaTime * speed;
        }
    }

    /// <summary>
    /// t runs from 1 down to 0, so the HUD goes from end toward start: FadeIn(0, 1, 3) fades white
    /// to black. The final colour is then set from mb_enableNightmode as it stands when the loop
    /// ends.
    /// </summary>
    IEnumerator FadeIn(float start, float end, float time)
    {
        float speed = 1 / time;
        float t = 1;
        while (t >= 0)
        {
            float col = Mathf.Lerp(start, end, t);
            _scoreText.color = new Color(col, col, col, 1);
            mg_pauseBtn.GetComponent<SpriteRenderer>().color = new Color(col, col, col, 1);
            yield return 0;
            t -= Time.deltaTime * speed;
        }
        if (mb_enableNightmode)
        {
            _scoreText.color = Color.white;
            mg_pauseBtn.GetComponent<SpriteRenderer>().color = Color.white;
        }
        else
        {
            _scoreText.color = Color.black;
            mg_pauseBtn.GetComponent<SpriteRenderer>().color = Color.black;
        }

    }




    /// <summary>
    /// Moves the front segment _DistanceToSwap ahead, swaps its obstacle for a new one parented to
    /// it so both move together, then rotates mPaths left: A, B, C becomes B, C, A. Each segment
    /// needs a PathHandler.
    /// </summary>
    public void SwapPaths()
    {
        mPositionToShift.Set(mPaths[0].position.x, mPaths[0].position.y, mPaths[0].position.z + _DistanceToSwap);
        mPaths[0].position = mPositionToShift;
        if (mPaths[0].GetComponent<PathHandler>()._ObsCreated != null)
        {
            Destroy(mPaths[0].GetComponent<PathHandler>()._ObsCreated);
        }
        mPaths[0].GetComponent<PathHandler>()._ObsCreated = CreateObstacles(mPaths[0]);
        mPaths[0].GetComponent<PathHandler>()._ObsCreated.transform.parent = mPaths[0];


        mTempToSwap = mPaths[0];
        for (int i = 0; i < mPaths.Count - 1; i++)
        {
            mPaths[i] = mPaths[i + 1];
        }
        mPaths[mPaths.Count - 1] = mTempToSwap;
    }

    private GameObject mDummyObj;
    private GameObject mDummyObj2;
    private int mRandomVar;
    /// <summary>
    /// Picks a random entry from the working list for the segment's type, then removes it, so with
    /// three stadium entries each appears once per three stadium swaps before the list refills. The
    /// matching inspector list needs at least one entry. The result sits at x 0, y -6 and the
    /// segment's z.
    /// </summary>
    private GameObject CreateObstacles(Transform pathToCreate)
    {
        switch (pathToCreate.GetComponent<PathHandler>()._PathType)
        {
            case PathType.Stadium:
                if (mgStadiumObsToBeCreated.Count == 0)
                {
                    for (int i = 0; i < _StadiumObsToCreate.Count; i++)
                    {
                        mgStadiumObsToBeCreated.Add(_StadiumObsToCreate[i]);
                    }
                }

                mRandomVar = Random.Range(0, mgStadiumObsToBeCreated.Count);
                if (_CreateObs)
                {
                    mDummyObj = Instantiate(mgStadiumObsToBeCreated[mRandomVar]._ObsPrefab) as GameObject;
                }
                else
                {
                    mDummyObj = new GameObject();
                }
                mgStadiumObsToBeCreated.Remove(mgStadiumObsToBeCreated[mRandomVar]);
                mDummyObj.transform.position = new Vector3(0f, -6f, pathToCreate.position.z);
                break;


            case PathType.Tunnel:


                if (mgTunnelObstacleToBeCreated.Count == 0)
                {
                    for (int i = 0; i < _TunnelObsToCreate.Count; i++)
                    {
                        mgTunnelObstacleToBeCreated.Add(_TunnelObsToCreate[i]);
                    }
                }

                mRandomVar = Random.Range(0, mgTunnelObstacleToBeCreated.Count);
                if (_CreateObs)
                {
                    mDummyObj = Instantiate(mgTunnelObstacleToBeCreated[mRandomVar]._ObsPrefab) as GameObject;
                }
                else
                {
                    mDummyObj = new GameObject();
                }

                mgTunnelObstacleToBeCreated.Remove(mgTunnelObstacleToBeCreated[mRandomVar]);
                mDummyObj.transform.position = new Vector3(0f, -6f, pathToCreate.position.z);
                break;
            case PathType.City:
                if (mgCityObstacleToBeCreated.Count == 0)
                {
                    for (int i = 0; i < _CityObsToCreate.Count; i++)
                    {
                        mgCityObstacleToBeCreated.Add(_CityObsToCreate[i]);
                    }
                }

                mRandomVar = Random.Range(0, mgCityObstacleToBeCreated.Count);
                if (_CreateObs)
                {
                    mDummyObj = Instantiate(mgCityObstacleToBeCreated[mRandomVar]._ObsPrefab) as GameObject;
                }
                else
                {
                    mDummyObj = new GameObject();
                }
                mgCityObstacleToBeCreated.Remove(mgCityObstacleToBeCreated[mRandomVar]);
                mDummyObj.transform.position = new Vector3(0f, -6f, pathToCreate.position.z);
                break;
            default:

                break;
        }

        return mDummyObj;

    }
}
