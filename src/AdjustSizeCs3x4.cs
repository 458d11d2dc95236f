/*
 * Rescales one axis of an object to suit the screen's aspect ratio, shortly after it loads. Awake
 * fixes the orientation from the screen size and starts AdjustSize. AdjustSize waits, picks a
 * factor from the current aspect ratio, and shrinks the width in landscape or the height in
 * portrait, optionally moving the local position along that axis. It then hands the new scale to
 * any ButtonAnimation3DCs on the object, so its press animation rests at that size.
 */
using UnityEngine;
using System.Collections;

public class AdjustSizeCs3x4 : MonoBehaviour 
{   
    private float mf_delayTime;
   
    
    public bool mb_setposition;
    
    /// <summary>
    /// Stays 1 when the aspect ratio falls in none of the listed bands, leaving the object
    /// unchanged.
    /// </summary>
    private float 	mf_Scalefactor = 1;
    private bool 	mb_isLandScapeMode = true;

    void Awake()
    {
        // A square screen counts as portrait.
        if(Screen.width > Screen.height)
        mb_isLandScapeMode = true;
        else
        mb_isLandScapeMode = false;
        
        StartCoroutine(AdjustSize());
    }
    
    IEnumerator  AdjustSize()
    {
        // mf_delayTime is never set in this class, so the wait is 0.01 seconds.
        yield return new WaitForSeconds(mf_delayTime+0.01f);
        
        float mf_screenAspet = (float) Screen.width/Screen.height;
        
        //landscape adjust settings.
        if(mb_isLandScapeMode)
        {
            // Example: 1920x1080 gives 1.78, so the factor is 0.75 and an x scale of 4 becomes 3;
            // 1024x768 gives 1.33 and keeps factor 1.
            if(mf_screenAspet > 1.7f && mf_screenAspet < 1.8f)
          		 mf_Scalefactor = 0.75f;
            else if(mf_screenAspet > 1.45f && mf_screenAspet < 1.55f)
             	mf_Scalefactor = 0.9f;
            else if(mf_screenAspet > 1.3f && mf_screenAspet < 1.4f)    
                 mf_Scalefactor =1f;
            
            Vector3 mv3_OriginalScale 	 = gameObject.transform.localScale;
            Vector3 mv3_OriginalPosition = gameObject.transform.localPosition;
            gameObject.transform.localScale = new Vector3(mv3_OriginalScale.x*mf_Scalefactor,mv3_OriginalScale.y,mv3_OriginalScale.z);
            
            if(mb_setposition)
            {
                gameObject.transform.localPosition = new Vector3(mv3_OriginalPosition.x*mf_Scalefactor,mv3_OriginalPosition.y,mv3_OriginalPosition.z);
            }
        }
        else
        {
            if(mf_screenAspet > 0.74f && mf_screenAspet < 0.8f)    
                 mf_Scalefactor = 1;
            else if(mf_screenAspet > 0.6f && mf_screenAspet < 0.7f)
                 mf_Scalefactor = 0.9f;
            else if(mf_screenAspet > 0.5f && mf_screenAspet < 0.6f)
             	 mf_Scalefactor = 0.75f;
            
            Vector3 mv3_OriginalScale 	 = gameObject.transform.localScale;
            Vector3 mv3_OriginalPosition = gameObject.transform.localPosition;
            gameObject.transform.localScale = new Vector3(mv3_OriginalScale.x,mv3_OriginalScale.y*mf_Scalefactor,mv3_OriginalScale.z);
            
            if(mb_setposition)
            {
                gameObject.transform.localPosition = new Vector3(mv3_OriginalPosition.x,mv3_OriginalPosition.y*mf_Scalefactor,mv3_OriginalPosition.z);
            }

        }
        
        // Without this, ButtonAnimation3DCs would restore its Awake-time scale every frame and
        // undo the adjustment.
        if(gameObject.GetComponent<ButtonAnimation3DCs>() != null)
        {
            gameObject.GetComponent<ButtonAnimation3DCs>().setScale(gameObject.transform.localScale);
        }

    }
}
