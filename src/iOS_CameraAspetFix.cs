using UnityEngine;

public class iOS_CameraAspetFix : MonoBehaviour {

	public		float	X_ratio		= 3f;
	public		float	Y_ratio		= 4f;
	
	#region Unity_Functions
	
	void Awake () 
	{
		Camera.main.aspect = X_ratio/Y_ratio;
	}
	
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape) ) 
		{
			//if current screen is not menu screen then we can load menu screen.
			if(!GameObject.Find("Popup_Menu"))
			{	
				print ("Loading level");
				PlayerPrefs.SetInt("POPUP_NUMBER",(int)e_POPUP_MANAGER.E_POPUP_MENU);
				Application.LoadLevel(1);
			}
			//if current screen is menu screen then we want to quit.
			else
			{
				Application.Quit();
				print("Application Quit");
			}				
		}	

	}
	
	#endregion
}
