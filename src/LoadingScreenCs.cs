using UnityEngine;
using System.Collections;

public class LoadingScreenCs : MonoBehaviour {
		
	
	IEnumerator Start () {
		
		Application.targetFrameRate=60;
		PlayerPrefs.SetInt("POPUP_NUMBER",1);
		AsyncOperation asyn =  Application.LoadLevelAsync(1);
		yield return asyn;
		
	}
	
}
