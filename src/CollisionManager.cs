/*
 * Reacts to trigger contacts on the player: path ends swap paths, coins feed a counter that grants
 * a life every 100, and obstacles end the game. The first obstacle hit with a saved score above
 * 100 asks ExternalInterfaceHandler for the net status instead. netstatus then shows the video
 * prompt or falls through to VidoeNoBtnclick, and the prompt's buttons drive the rest.
 * mg_hitObstacle carries the obstacle between these calls.
 */
using UnityEngine;

public class CollisionManager : MonoBehaviour {

	// mobility manager to swap the path
	public PathPoolManager sPathPoolManager;
	
	public GUIText _CoinCountText;
	
	public GameObject _CoinParticle;
	
	public GameObject _ShieldParticle;
	
	private int mCoinCount;
	private int mCoinNeededForLife = 100;
	private int mCoinCollectedForLife;
	private PlayerController sPlayerController;
	private GameManager sGameManager;

    public GameObject _PopupHandler;

    public GameObject _particlePrefab;

    /// <summary>
    /// Cleared once the game-over branch runs, so later obstacle contacts are ignored.
    /// </summary>
    private bool mb_obstaclehit = true;
    public GameObject mg_videogo;
    /// <summary>
    /// Set to 1 after the first offer, so the video is offered once and a later hit goes straight
    /// to game over.
    /// </summary>
    private int mi_videocount = 0;
    private GameObject mg_hitObstacle;

	// Use this for initialization
	void Start () {
		sGameManager = GameManager.instance;
		sPlayerController = GetComponent<PlayerController>();
	}
	
	
	 void OnTriggerEnter( Collider other)
	{
		if(other.collider.tag == "PathEnd")
		{
			sPathPoolManager.SwapPaths();
		}
		if(other.gameObject.tag == "Coin")
		{
			CoinCollect(other.gameObject);
		}
		if(other.gameObject.tag == "Obstacle")
		{
			print("Obstacle hit");
		

                if (mb_obstaclehit)
                {
                    int currentScore = PlayerPrefs.GetInt("SCORE");
                    // Example: SCORE 150 with no offer yet takes this branch, while SCORE 100 or a
                    // second hit takes the else branch.
                    if (currentScore > 100 && mi_videocount == 0)
                    {
                        // Kept so VidoeNoBtnclick can place the blast and destroy this obstacle
                        // later.
                        mg_hitObstacle = other.gameObject;
                        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.CheckNetConnection, string.Empty, netstatus);

                        mi_videocount = 1;
                    }
                    else
                    {

                        PlayerPrefs.SetInt("POPUP_NUMBER", (int)e_POPUP_MANAGER.E_POPUP_GAMEOVER);
                        ButtonSoundManagerCs.Instance.playBlastSound();
                        GameObject blastParticle = Instantiate(_particlePrefab) as GameObject;
                        blastParticle.transform.position = other.gameObject.transform.position;
                        Destroy(blastParticle, 2f);
                        this.gameObject.SetActive(false);
                        Destroy(other.gameObject);
                        _PopupHandler.SetActive(true);
                        mb_obstaclehit = false;
                    }

                }
		}
	}
	
	void CoinCollect(GameObject coin)
	{
		Instantiate(_CoinParticle, coin.transform.position , Quaternion.identity);
		coin.SetActive(false);
		// The setter adds, so assigning 1 counts one coin.
		SetCoinCount = 1;
		sGameManager._SoundHandler.PlayClip(3);
	}
	
	public int SetCoinCount
	{
		get
		{
			return mCoinCount;
		}
		set
		{
			mCoinCount+=value;
			mCoinCollectedForLife += value;
			sGameManager.sGameHUDManager.UpdateProgress((float)mCoinCollectedForLife/mCoinNeededForLife);
			if(mCoinCollectedForLife >= mCoinNeededForLife)
			{
				mCoinCollectedForLife = 0;
				sGameManager._LifeManager.IncrementLife(1);
				sGameManager.sGameHUDManager.ReloadBar();
			}

		}
	}


    private void netstatus(eEXTERNAL_REQ_TYPE eRequestType, string strRequestedData, string result)
    {


        if (eRequestType == eEXTERNAL_REQ_TYPE.ShowVideoAds)
        {

            if (result == "true")
            {
                mg_videogo.SetActive(false);
                ButtonSoundManagerCs.Instance.PlayBgMusic();


            }
        }

        else if (eRequestType == eEXTERNAL_REQ_TYPE.CheckNetConnection)
        {
            if (result == "true")
            {
                mg_videogo.SetActive(true);
            }
            else
            {
                VidoeNoBtnclick();

            }
        }


    }

    public void VideoYesBtnclick()
    {
        // Sound stops before the ad request, and netstatus restarts the music when the ad reports
        // "true".
        ButtonSoundManagerCs.Instance.StopSound();
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ShowVideoAds, string.Empty, netstatus);


    }

    public void VidoeNoBtnclick()
    {
        // Relies on mg_hitObstacle having been set by the obstacle branch of OnTriggerEnter.
        mg_videogo.SetActive(false);
        PlayerPrefs.SetInt("POPUP_NUMBER", (int)e_POPUP_MANAGER.E_POPUP_GAMEOVER);
        ButtonSoundManagerCs.Instance.playBlastSound();
        GameObject blastParticle = Instantiate(_particlePrefab) as GameObject;
        blastParticle.transform.position = mg_hitObstacle.transform.position;
        Destroy(blastParticle, 2f);
        this.gameObject.SetActive(false);
        Destroy(mg_hitObstacle);
        _PopupHandler.SetActive(true);
        mb_obstaclehit = false;
    }
}
