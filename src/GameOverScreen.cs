/*
 * Game-over menu that requests a full-screen ad on Start and reloads the current scene when
 * ReloadButton is selected after the base manager has settled.
 */
using UnityEngine;

public class GameOverScreen : GUIItemsManager {

	// Use this for initialization
	void Start () {
		Init();
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty, null);
	}
	
	public override void OnSelectedEvent(GUIItem item)
	{
		if(meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
		{
			Debug.Log("----- In Derived class event handle : "+ item.name);
			if(item.name == "ReloadButton")
			{
				ReloadScene();
			}
		}
	}
	private void ReloadScene()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
