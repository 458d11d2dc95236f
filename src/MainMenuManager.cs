/*
 * Main menu that requests a bottom banner ad, then sends PlayButton and HowToButton selections to
 * GameHUD and TutorialScreen, accepting them only once the base manager is Settled with a screen
 * manager.
 */
using UnityEngine;

public class MainMenuManager : GUIItemsManager
{
    #region Main Class Funtions

    // Use this for initialization
    void Start()
    {
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Bottom_Ads, string.Empty, null);
        Init();
    }

    public override void OnSelectedEvent(GUIItem item)
    {
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
        {
            Debug.Log("----- In Derived class event handle : " + item.name);
            if (item.name == "PlayButton")
            {
                StartGame();
            }
            else if (item.name == "HowToButton")
            {
                LoadTutorial();
            }
        }
    }
    #endregion

    private void StartGame()
    {
        // Starts the run in GameManager before switching screens, so the game state and music
        // change first.
        GameManager.instance.GameStartEvent();
        _screenManager.LoadScreen("GameHUD");
    }
    
    private void LoadTutorial()
    {
        _screenManager.LoadScreen("TutorialScreen");
    }
}
