/*
 * Drives the in-game HUD. On Start it hands its score text, life icons and itself to GameManager,
 * and CollisionManager then pushes coin progress through UpdateProgress and ReloadBar.
 */
using UnityEngine;

public class GameHUDManager : GUIItemsManager {
	
	
	public GUIText _ScoreText;
	
	public GameObject _Life1;
	public GameObject _Life2;
	public GameObject _Life3;
	
	public Transform _ProgressBar;
	
	private Vector3 mvCalcDummy = new Vector3(0.0f, 0.0f, 0.0f);
	private float mInitialScale = 0.2f;
	private float mInitialYPos = 0.65f;
	private float mFinalScale = 0.01f;
	private float mFinalPos = 0.55f;
	
	private GameManager sGameManager;
	
	
	#region Main Class Funtions
	
	// Use this for initialization
	void Start () {
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty,null);
		// GameManager.instance must already be set, which GameManager does in Awake.
		Init();
		sGameManager = GameManager.instance;
		sGameManager._ScoreText = _ScoreText;
		sGameManager._LifeManager._Life1 = _Life1;
		sGameManager._LifeManager._Life2 = _Life2;
		sGameManager._LifeManager._Life3 = _Life3;
		sGameManager.sGameHUDManager = this;
	}
	
	public override void OnSelectedEvent(GUIItem item)
	{
		// Clicks are ignored until the base manager is Settled and has a screen manager.
		if(meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
		{
			Debug.Log("----- In Derived class event handle : "+ item.name);
			if(item.name == "ReloadButton")
			{
				ReloadGame();
			}
		}
	}
	#endregion
	
	public void UpdateProgress(float comp_percentage)
	{
		
		// The bar's y scale is 0.2 times the fraction, and its y position follows the line through
		// (0.2, 0.65) and (0.01, 0.55); for example, 0.5 gives scale 0.1 and position about 0.597.
		if(_ProgressBar != null)
		{
			mvCalcDummy.Set(_ProgressBar.localScale.x, mInitialScale * comp_percentage, _ProgressBar.localScale.z);
			_ProgressBar.localScale = mvCalcDummy;
			_ProgressBar.position = new Vector3(_ProgressBar.position.x, LinearRelationValue(mInitialScale, mInitialYPos, mFinalScale, mFinalPos, _ProgressBar.localScale.y), _ProgressBar.position.z);
		}
	}
	public void ReloadBar()
	{
		// Returns the bar to its empty state, scale 0.01 at position 0.55.
		mvCalcDummy.Set(_ProgressBar.localScale.x, mFinalScale, _ProgressBar.localScale.z);
		_ProgressBar.localScale = mvCalcDummy;
		mvCalcDummy.Set(_ProgressBar.position.x, mFinalPos, _ProgressBar.position.z);
		_ProgressBar.position = mvCalcDummy;
	}
	
	// Function to find the y pos of a point on a straight line passing through two given point
	private float LinearRelationValue(float initXValue, float initYValue, float finalXValue, float finalYValue, float CurrentXValue)
	{
		// Slope of the line through the two points; for the bar constants it is about 0.526.
		float m = (finalYValue - initYValue) / (finalXValue - initXValue);
		return m * (CurrentXValue - initXValue) + initYValue;
	}
	private void ReloadGame()
	{
		// Loads the scene at build index 0.
		Application.LoadLevel(0);
	}
}
