/*
 * Drives the overlay that sits on top of the racing scene. Each time the overlay is enabled, it
 * resets the toggle labels and popup items, records the best score, and picks a popup from the
 * stored POPUP_NUMBER value. Other scripts here stop updating while an active object named
 * PopupHandler exists, so showing this overlay also freezes play. Taps are raycast against layer
 * 12 and matched to a button by its object name. The play buttons hide the overlay and turn
 * traffic generation back on. The restart and main-menu buttons store the next popup number and
 * reload scene 1, so the next OnEnable shows the right popup.
 */
using UnityEngine;
using System.Collections;

public class PopupHandler : MonoBehaviour {

    /// <summary>
    /// Reused by Update to hold each tap's raycast result.
    /// </summary>
    RaycastHit hit;

    public GameObject _player;
    public GameObject _pauseBtn;
    public GameObject _handTutorial;

    /// <summary>
    /// Popup roots by index as used below: 0 is the main menu, 1 is game over and 2 is pause.
    /// </summary>
    public GameObject[] mg_PopupName;
    /// <summary>
    /// Menu buttons revealed one by one; index 5 is the remove-ads button, which is shown only
    /// while Remove_Ads is 0.
    /// </summary>
    public GameObject[] mg_PopupMenuItems;
    public GameObject[] mg_PopupPauseItems;
    public GameObject[] mg_PopupGameOverItems;

    /// <summary>
    /// Source of the running score; every score shown or sent is mi_ScoreCounter divided by 30 with
    /// integer division.
    /// </summary>
    public PathPoolManager _poolmanager;
    public Camera _orthographic_camera;
    /// <summary>
    /// Holds the traffic spawner; activating it resumes car generation and deactivating it stops
    /// new cars.
    /// </summary>
    public GameObject _ObjGeneration;

    public TextMesh _bestScore;
    public TextMesh _Score;

    public TextMesh txt_sound_menu;
    public TextMesh txt_sound_pause;
    public TextMesh txt_MUSIC_menu;
    public TextMesh txt_MUSIC_pause;

    void Start(){
        // Start runs once, after the first OnEnable, so music and the banner ad are requested once
        // per scene load while OnEnable repeats each time the overlay reopens.
        ButtonSoundManagerCs.Instance.PlayBgMusic();
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Bottom_Ads, string.Empty, null);
	}
    void OnEnable() {
        // The pause button and tutorial hand stay hidden behind any popup; the play buttons in
        // Update bring them back.
        _pauseBtn.SetActive(false);
        _handTutorial.GetComponent<SpriteRenderer>().enabled = false;

        // GetInt returns 0 for a missing key, so a fresh install reads as sound on; 0 means on and
        // 1 means off for both flags.
        if(PlayerPrefs.GetInt("GAME_SOUND") == 0){
            txt_sound_menu.text = "SOUND ON";
            txt_sound_pause.text = "SOUND ON";
        }else{
            txt_sound_menu.text = "SOUND OFF";
            txt_sound_pause.text = "SOUND OFF";
        }
        if(PlayerPrefs.GetInt("GAME_MUSIC") == 0){
            txt_MUSIC_menu.text = "MUSIC ON";
            txt_MUSIC_pause.text = "MUSIC ON";
        }else{
            txt_MUSIC_menu.text = "MUSIC OFF";
            txt_MUSIC_pause.text = "MUSIC OFF";
        }

        // Popups and their pause and game-over items start hidden so the coroutines below can
        // reveal them in sequence.
        for (int i =0; i < mg_PopupName.Length; i++) {
            mg_PopupName [i].SetActive (false);
        }
        for (int j =0; j < mg_PopupPauseItems.Length; j++) {
            mg_PopupPauseItems [j].SetActive (false);
        }
        for (int k =0; k < mg_PopupGameOverItems.Length; k++) {
            mg_PopupGameOverItems [k].SetActive (false);
        }

        //SCORE PERFORMANCE
        if (_poolmanager.mi_ScoreCounter/30 > PlayerPrefs.GetInt ("BEST_SCORE")) {
            // Integer division turns a counter of 905 into 30; the best score is written only when
            // strictly beaten, and the label then reads HIGH SCORE instead of YOUR SCORE.
            PlayerPrefs.SetInt ("BEST_SCORE", _poolmanager.mi_ScoreCounter/30);
            _Score.text = "HIGH SCORE : " + PlayerPrefs.GetInt ("BEST_SCORE");
        } else {
            _Score.text = "YOUR SCORE : " + _poolmanager.mi_ScoreCounter/30 ;
        }
        _bestScore.text = "BEST SCORE : " + PlayerPrefs.GetInt ("BEST_SCORE");

        // 0 hides the overlay, 1 shows the main menu, 2 hides it and starts traffic, 3 shows pause
        // with a full-screen ad, and 4 shows game over with an ad, score submission and analytics;
        // any other value leaves only the resets above.
        switch ((e_POPUP_MANAGER)PlayerPrefs.GetInt ("POPUP_NUMBER")) {
        case e_POPUP_MANAGER.E_POPUP_NONE:{
                // Deactivating itself inside OnEnable closes the overlay at once, so play
                // continues underneath.
                this.gameObject.SetActive (false);
            }
            break;
        case e_POPUP_MANAGER.E_POPUP_MENU:{
                mg_PopupName [0].SetActive (true);
                StartCoroutine(ShowItemsMenu());
            }
            break;
        case e_POPUP_MANAGER.E_POPUP_PAUSE:{
                Debug.Log("Full Screen Ad");
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads,string.Empty,null);
                mg_PopupName [2].SetActive (true);
                StartCoroutine(ShowItemsPause());      
            }
            break;
        case e_POPUP_MANAGER.E_POPUP_GAMEOVER:{
                Debug.Log("Full Screen Ad");
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads,string.Empty,null); 
                // Same score formula as the labels, submitted to leaderboard 1.
                int bestscore = _poolmanager.mi_ScoreCounter / 30;
                GameCentreHandler.Instance.SendGCRequest(eGAMECENTER_REQ_TYPE.send_Score, 1, null, bestscore);
                // Stops further car spawns while the game-over popup is up.
                _ObjGeneration.SetActive(false);
                mg_PopupName [1].SetActive (true);
                StartCoroutine(ShowGameOverItems());

                googleanalyticsscore(bestscore);
            }
            break;
        case e_POPUP_MANAGER.E_POPUP_RESTART:{
                this.gameObject.SetActive (false);
                // Reached after the game-over replay reload, so the menu is skipped and traffic
                // starts straight away.
                _ObjGeneration.SetActive(true);
            }
            break;
        }
    }

    /// <summary>
    /// Reveals menu items 0 to 4 at 0.2 s intervals with a click each, then item 5 after another
    /// 0.2 s only if Remove_Ads is still 0; deactivating the overlay stops the sequence.
    /// </summary>
    IEnumerator ShowItemsMenu(){
        yield return new WaitForSeconds (0.2f);
        ButtonSoundManagerCs.Instance.PlayEffectSound ();
        mg_PopupMenuItems [0].SetActive (true);
        yield return new WaitForSeconds (0.2f);
        ButtonSoundManagerCs.Instance.PlayEffectSound ();
        mg_PopupMenuItems [1].SetActive (true);
        yield return new WaitForSeconds (0.2f);
        ButtonSoundManagerCs.Instance.PlayEffectSound ();
        mg_PopupMenuItems [2].SetActive (true);
        yield return new WaitForSeconds (0.2f);
        ButtonSoundManagerCs.Instance.PlayEffectSound ();
        mg_PopupMenuItems [3].SetActive (true);
        yield return new WaitForSeconds (0.2f);
        ButtonSoundManagerCs.Instance.PlayEffectSound ();
        mg_PopupMenuItems [4].SetActive (true);
        yield return new WaitForSeconds (0.2f);

        if (PlayerPrefs.GetInt ("Remove_Ads") == 0) {
            ButtonSoundManagerCs.Instance.PlayEffectSound ();
            mg_PopupMenuItems [5].SetActive (true);
        }
    }
    /// <summary>
    /// Four pause items appear 0.2 s apart, each with an effect sound.
    /// </summary>
    IEnumerator ShowItemsPause(){
        yield return new WaitForSeconds (0.2f);
        mg_PopupPauseItems [0].SetActive (true);
        ButtonSoundManagerCs.Instance.PlayEffectSound ();
        yield return new WaitForSeconds (0.2f);
        ButtonSoundManagerCs.Instance.PlayEffectSound ();
        mg_PopupPauseItems [1].SetActive (true);
        yield return new WaitForSeconds (0.2f);
        ButtonSoundManagerCs.Instance.PlayEffectSound ();
        mg_PopupPauseItems [2].SetActive (true);
        yield return new WaitForSeconds (0.2f);
        ButtonSoundManagerCs.Instance.PlayEffectSound ();
        mg_PopupPauseItems [3].SetActive (true);
    }
    /// <summary>
    /// All three game-over items appear together after a single 0.2 s delay.
    /// </summary>
    IEnumerator ShowGameOverItems(){
        yield return new WaitForSeconds (0.2f);
        ButtonSoundManagerCs.Instance.PlayEffectSound ();
        mg_PopupGameOverItems [0].SetActive (true);
        mg_PopupGameOverItems [1].SetActive (true);
        mg_PopupGameOverItems [2].SetActive (true);
    }

    void Update () {
        // GameObject.Find only returns active objects, so taps are ignored while a FreeContinue
        // object is active.
        if(GameObject.Find("FreeContinue")) {
            return;
        }
        if (Input.GetMouseButtonUp (0)) 
        {
            // The ray is cast from Camera.main, not from the assigned orthographic camera.
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

            // Mask 1<<12 lets the ray hit only colliders on layer 12.
            if (Physics.Raycast (ray, out hit, Mathf.Infinity,1<<12)) {
                GameObject objectHit = hit.collider.gameObject;

                if (objectHit.tag == "Button") 
                {
                    if (objectHit.name == "Btn_Play_MENU") {

                        // Resume: traffic on, overlay off, pause button back, and the hand sprite
                        // re-enabled after pause hid it; POPUP_NUMBER 0 makes any later enable
                        // close the overlay immediately.
                        _ObjGeneration.SetActive (true);
                        this.gameObject.SetActive (false);
                        _pauseBtn.SetActive (true);
                        _handTutorial.GetComponent<SpriteRenderer>().enabled = true;
                        PlayerPrefs.SetInt("POPUP_NUMBER",(int)e_POPUP_MANAGER.E_POPUP_NONE);
                    } 
                    else if (objectHit.name == "Btn_Play_Continue") {

                        _ObjGeneration.SetActive (true);
                        this.gameObject.SetActive (false);
                        _pauseBtn.SetActive (true);
                        _handTutorial.GetComponent<SpriteRenderer>().enabled = true;
                        PlayerPrefs.SetInt("POPUP_NUMBER",(int)e_POPUP_MANAGER.E_POPUP_NONE);
                    }
                    else if (objectHit.name == "Btn_Play_Gameover") {
                        // Stored before reloading scene 1, so the new scene's OnEnable takes the
                        // restart case and starts play without the menu.
                        PlayerPrefs.SetInt("POPUP_NUMBER",(int)e_POPUP_MANAGER.E_POPUP_RESTART);
                        Application.LoadLevel (1);
                    }
                    else if (objectHit.name == "Btn_Play_MainMenu") {
                        Debug.Log("Full Screen Ad");
                        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads,string.Empty,null);
                        // Stored so the reloaded scene opens on the main menu.
                        PlayerPrefs.SetInt("POPUP_NUMBER",(int)e_POPUP_MANAGER.E_POPUP_MENU);
                        Application.LoadLevel (1);
                    }
                    else if (objectHit.name == "Btn_Sound") {

                        // Flips the stored flag and both labels together so the menu and pause
                        // popups always agree.
                        if (PlayerPrefs.GetInt ("GAME_SOUND") == 0) {

                            txt_sound_menu.text = "SOUND OFF";
                            txt_sound_pause.text = "SOUND OFF";
                            PlayerPrefs.SetInt ("GAME_SOUND", 1);
                        }
                        else {
                            txt_sound_menu.text = "SOUND ON";
                            txt_sound_pause.text = "SOUND ON";
                            PlayerPrefs.SetInt ("GAME_SOUND", 0);
                        }
                    } 
                    else if (objectHit.name == "Btn_Music") {

                        if (PlayerPrefs.GetInt ("GAME_MUSIC") == 0) {

                            txt_MUSIC_menu.text = "MUSIC OFF";
                            txt_MUSIC_pause.text = "MUSIC OFF";
                            PlayerPrefs.SetInt ("GAME_MUSIC", 1);
                        }
                        else {
                            txt_MUSIC_menu.text = "MUSIC ON";
                            txt_MUSIC_pause.text = "MUSIC ON";
                            PlayerPrefs.SetInt ("GAME_MUSIC", 0);
                        }
                        // Only the music toggle calls PlayBgMusic, and it does so after the new
                        // flag is stored.
                        ButtonSoundManagerCs.Instance.PlayBgMusic();
                    }
                    else if (objectHit.name == "Btn_LeaderBoard") {
                        GameCentreHandler.Instance.SendGCRequest(eGAMECENTER_REQ_TYPE.show_LeaderBoard, 1, null,0);
                    }
                    else if (objectHit.name == "Btn_Share") {
                        // Shares the same integer score that the popups display, passed as text.
                        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.AirDropSharing, (_poolmanager.mi_ScoreCounter / 30).ToString(),null);
                    }
                    else if (objectHit.name == "Btn_RemoveAds") {
                        // Requests product "1"; Receiver gets the result.
                        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable, "1", Receiver);
                    }
                    else if (objectHit.name == "Btn_RateApp") {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.jaltalix.realracing3d");
                    }
                    // The click plays for every Button-tagged hit, including names not matched
                    // above.
                    ButtonSoundManagerCs.Instance.playBtnSound();
                }
            }
        }
    }

    /// <summary>
    /// Acts only on the exact result "true"; any other result leaves ads and the remove-ads button
    /// unchanged.
    /// </summary>
    private void Receiver(eEXTERNAL_REQ_TYPE eRequestType, string strRequestedData, string result)
    {
        if(result == "true")
        {
            PlayerPrefs.SetInt("Remove_Ads",1);
            // Hides the same item that ShowItemsMenu skips once Remove_Ads is 1, so it stays gone
            // on later menus.
            mg_PopupMenuItems [5].SetActive (false);
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty, null);
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_FullScreen_Ads, string.Empty, null);
        }
    }
 
    /// <summary>
    /// Sends one analytics event per score band; lower bounds are inclusive, so 350 counts as 350
    /// to 500 and 30 as 30 to 80, and a negative score sends nothing.
    /// </summary>
    void googleanalyticsscore(float score){
        if (score >= 500)
        {
            string msg = "Scored above 500";
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalytics, msg, null);
        }
        else if ((score >= 350) && (score < 500))
        {
            string msg = "Scored between 350 to 500";
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalytics, msg, null);
        }
        else if ((score >= 250) && (score < 350))
        {
            string msg = "Scored between 250 to 350";
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalytics, msg, null);
        }
        else if ((score >= 150) && (score < 250))
        {
            string msg = "Scored between 150 to 250";
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalytics, msg, null);
        }
        else if ((score >= 80) && (score < 150))
        {
            string msg = "Scored between 80 to 150";
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalytics, msg, null);
        }
        else if ((score >= 30) && (score < 80))
        {
            string msg = "Scored between 30 to 80";
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalytics, msg, null);
        }
        else if ((score >= 0) && (score < 30))
        {
            string msg = "Scored between 0 to 30";
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalytics, msg, null);
        }
    }
}
