/*
 * Rescales one axis of an object for the screen's aspect ratio as soon as it wakes. Awake fixes
 * the orientation and starts AdjustSize, whose work runs before its first yield and so finishes
 * within Awake. Landscape shrinks the height and portrait shrinks the width, and the position is
 * scaled along the same axis unless mb_adjustposition is set. The result then becomes the resting
 * scale of any ButtonAnimation3DCs on the object.
 */
using UnityEngine;
using System.Collections;

public class iOS_AdjustSize : MonoBehaviour
{   
    private float 	mf_delayTime;
    /// <summary>
    /// Stays 1 for aspect ratios outside every band.
    /// </summary>
    private float 	mf_Scalefactor = 1;
    public bool 	mb_adjustposition;
    
    private bool 	mb_isLandScapeMode = true;
    
    void Awake()
    {
        if(Screen.width > Screen.height)
        mb_isLandScapeMode = true;
        else
        mb_isLandScapeMode = false;
        
        StartCoroutine(AdjustSize());
    }
    
    IEnumerator AdjustSize()
    {  
        float 	mf_screenAspet = (float)Screen.width/Screen.height;
        
        if(mb_isLandScapeMode)
        {
            // Example: 2048x1536 gives 1.33, so the factor is 0.75 and a y scale of 2 becomes 1.5;
            // a 16:9 screen keeps 1.
            if(mf_screenAspet > 1.7f && mf_screenAspet < 1.8f)
            mf_Scalefactor = 1;
            else if(mf_screenAspet > 1.45f && mf_screenAspet < 1.55f)
            mf_Scalefactor = 0.85f;
            else if(mf_screenAspet > 1.3f && mf_screenAspet < 1.4f)    
            mf_Scalefactor = 0.75f;
            
            Vector3 mv3_OriginalScale 	 = gameObject.transform.localScale;
            Vector3 mv3_OriginalPosition = gameObject.transform.localPosition;
            gameObject.transform.localScale = new Vector3(mv3_OriginalScale.x,mv3_OriginalScale.y*mf_Scalefactor,mv3_OriginalScale.z);
            
            if(!mb_adjustposition)
            {
                gameObject.transform.localPosition = new Vector3(mv3_OriginalPosition.x,mv3_OriginalPosition.y*mf_Scalefactor,mv3_OriginalPosition.z);
            }
        }
        else
        {
            // Portrait bands run the other way: 0.5625 keeps 1, while 1536x2048 at 0.75 narrows
            // the width to 75 percent.
            if(mf_screenAspet > 0.5f && mf_screenAspet < 0.6f)
            mf_Scalefactor = 1;
            else if(mf_screenAspet > 0.6f && mf_screenAspet < 0.7f)
            mf_Scalefactor = 0.85f;
            else if(mf_screenAspet > 0.74f && mf_screenAspet < 0.8f)    
            mf_Scalefactor = 0.75f;
            
            Vector3 mv3_OriginalScale    = gameObject.transform.localScale;
            Vector3 mv3_OriginalPosition = gameObject.transform.localPosition;
            gameObject.transform.localScale = new Vector3(mv3_OriginalScale.x*mf_Scalefactor,mv3_OriginalScale.y,mv3_OriginalScale.z);
            
            if(!mb_adjustposition)
            {
                gameObject.transform.localPosition = new Vector3(mv3_OriginalPosition.x*mf_Scalefactor,mv3_OriginalPosition.y,mv3_OriginalPosition.z);
            }
        }
        
        if(gameObject.GetComponent<ButtonAnimation3DCs>() != null)
        {
            // Whichever Awake runs first, the button ends up resting at the adjusted scale, since
            // its own Awake would read the already changed localScale.
            gameObject.GetComponent<ButtonAnimation3DCs>().setScale(gameObject.transform.localScale);
        }   
                
         yield return new WaitForSeconds(mf_delayTime);
    }
}
