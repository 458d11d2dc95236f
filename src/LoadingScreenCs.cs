/*
 * Caps the frame rate at 60, selects the menu popup, then loads scene 1 asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenCs : MonoBehaviour {
		
	
	IEnumerator Start () {
		
		Application.targetFrameRate=60;
		PlayerPrefs.SetInt("POPUP_NUMBER",(int)e_POPUP_MANAGER.E_POPUP_MENU);
		yield return Application.LoadLevelAsync(1);
		
	}
	
}
